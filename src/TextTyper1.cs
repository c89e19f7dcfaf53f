/*
 * Types a fixed prompt into this object's UI Text each time the object is enabled, adding one
 * letter every letterPause seconds (0.1 by default).
 */
using UnityEngine;
using System.Collections;

public class TextTyper1 : MonoBehaviour
{

    public AudioSource typeSound1;
    public AudioClip typeClip;

    private string message;
    public UnityEngine.UI.Text textComp;

    public float letterPause = 0.1f;

    string objective_text = string.Empty;

    // Use this for initialization
    void Start()
    {


    }

    IEnumerator TypeText()
    {

        textComp = GetComponent<UnityEngine.UI.Text>();
        message = objective_text;
        textComp.text = string.Empty;

        foreach (char letter in message.ToCharArray())
        {
            AudioListener.volume = 1;
            // A clip starts for every letter, whatever typeSound1 is already playing, and each
            // letter also writes a debug log line.
            typeSound1.PlayOneShot(typeClip);
            textComp.text += letter;
            Debug.Log("number of times");
            yield return new WaitForSeconds(letterPause);
        }

    }

    void OnEnable()
    {
        SetObjectiveText();
    }

    public void SetObjectiveText()
    {
        objective_text = "Identify !! Your Self..";
        StartCoroutine(TypeText());
    }
}
