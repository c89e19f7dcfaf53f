/*
 * Types a per-level objective message into this object's UI Text, one character at a time, each
 * time the object is enabled. OnEnable calls SetObjectiveText, which picks the message by
 * Application.loadedLevel and starts TypeText. That coroutine clears the text, appends one letter
 * every letterPause seconds, and requests SoundClip whenever asource is not playing. For levels
 * outside 2 to 12, no typing starts and the text is left as it is.
 */
using UnityEngine;
using System.Collections;

public class TextTyper : MonoBehaviour 
{
    public GameObject typeSound;
    public AudioSource asource;
    public AudioClip SoundClip;
    private string message;
	public UnityEngine.UI.Text textComp;
	
	public float letterPause = 0.05f;
	
	string objective_text = string.Empty;
    // Use this for initialization
    void Start () 
	{
		// WaitForSeconds in TypeText runs on scaled time, so a timeScale of 0 carried over from a
		// paused scene would freeze the typing.
		Time.timeScale = 1;
		

	}
	
	IEnumerator TypeText()
	{
		// textComp is fetched from this object on every run, replacing any reference set in the
		// Inspector.
		textComp = GetComponent<UnityEngine.UI.Text> ();
		message = objective_text;
		textComp.text = string.Empty;
        
		foreach (char letter in message.ToCharArray())
		{
            // The global listener volume is forced back to full on each letter.
            AudioListener.volume = 1;
            // A new clip is requested only for letters where asource.isPlaying is false, so the
            // sound is not restarted on every letter.
            if (!asource.isPlaying)
            {
                asource.PlayOneShot(SoundClip);
            }

            textComp.text += letter;

			yield return new WaitForSeconds (letterPause);
		}
     
    }

	void OnEnable()
	{
        SetObjectiveText();
    }

	public void SetObjectiveText()
	{
		
		// Each level has its own if rather than an else-if chain; only one can match, and levels 2
		// and 3 use the same text.
		if(Application.loadedLevel == 2)
		{
			objective_text = "Hello! Commorade Army officers has finished their duty. Transport the officers from command center to the Barracks.";
			StartCoroutine (TypeText ());
		}

		if(Application.loadedLevel == 3)
		{
			objective_text = "Hello! Commorade Army officers has finished their duty. Transport the officers from command center to the Barracks.";
			StartCoroutine (TypeText ());
		}

		if(Application.loadedLevel == 4)
		{
			objective_text = "Hello! Commorade Transport the the injured border guards to the medical center of army for treatment. ";
			StartCoroutine (TypeText ());
		}

		if(Application.loadedLevel == 5)
		{
			objective_text = "Hello! Commorade Your duty is to transport the commanding officers from main operating base to Garrison."; 
			StartCoroutine (TypeText ());
		}

		if(Application.loadedLevel == 6)
		{
			objective_text = "Hello! Commorade Transport the battle soldiers from military camp and Barracks to the Operating Base.";
			StartCoroutine (TypeText ());
		}

		if(Application.loadedLevel == 7)
		{
			objective_text = "Hello! Commorade Your Duty is to Transport the armours from arsenal and Casern to Frontier.";
			StartCoroutine (TypeText ());
		}

		if(Application.loadedLevel == 8)
		{
			objective_text = "Hello! Commorade Your Service is to Transport the Officers From Barracks to Command Center.";
			StartCoroutine (TypeText ());
		}

		if(Application.loadedLevel == 9)
		{
			objective_text = "Hello! Commorade Your Role is to Transport the Soldiers from Garrison  and arsenal to BorderLine.";
			StartCoroutine (TypeText ());
		}

		if(Application.loadedLevel == 10)
		{
			objective_text = "Hello! Commorade Your task is to Transport the Border Patrol Soldiers from BorderLine to Garrison.";
			StartCoroutine (TypeText ());
		}

		if(Application.loadedLevel == 11)
		{
			objective_text = "Hello! Commorade Your Work is to Transport the Border Soldiers from BorderLine to Base.";
			StartCoroutine (TypeText ());
		}

		if(Application.loadedLevel == 12)
		{
			objective_text = "Hello! Commorade Transport the Troopers from Garrison to Command Center.";
			StartCoroutine (TypeText ());
		}
    
    }
	

}
