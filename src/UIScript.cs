/*
 * Runs a level's HUD and dialog flow. Update copies the score and a countdown into text fields.
 * When the countdown runs out, it turns on rotateCamera and raises the failure dialog four seconds
 * later. The static flags isGameStart, isGameOver and isGamePuased are shared state: Start clears
 * them, BtnOk sets the start flag, and the success, failure and pause dialogs only act while the
 * game is started, not over and not paused. Each dialog freezes Time.timeScale, mutes audio and
 * hides hideAll, and the resume and scene-loading buttons restore time and volume.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.UI;
using UnityEngine.Advertisements;

public class UIScript : MonoBehaviour {

    public int score;
    private int gameTime;
    public float gametime;
    public Text timeText;
    public Text timeText1;
    public Text ScoreText;
    public Text mainTimeText;
    
    public GameObject objective;
    public Text objectiveText;
    public GameObject dia_pause;
    public GameObject dia_success;
    public GameObject dia_failed;


    public GameObject controlCanvas;

    public GameObject loading;

    public GameObject timebar;
    public GameObject btn_pause;


    public GameObject[] hideAll;
    public static bool isGameStart;

    public static bool isGameOver;
    public static bool isGamePuased;
    public static bool isBulletHit;

    public bool checktotalscore;

    public GameObject[] activeVehicles;

    public GameObject rotateCamera;
    public GameObject playerCar;

    void Awake()
    {
    }
    void Start() {


        isBulletHit = false;
        ObjectiveAssign(Application.loadedLevel);
        isGamePuased = false;
        isGameOver = false;
        isGameStart = false;
        AudioListener.volume = 0;
        Time.timeScale = 1;
        checktotalscore = false;
    }
    void ObjectiveAssign(int levelNum) {

    }
    void Update() {
        ScoreText.text = score.ToString();

        mainTimeText.text = gameTime.ToString();
        timeText.text = gameTime.ToString();
        timeText1.text = gameTime.ToString();
        // gameTime is refreshed after the texts are written, so the texts show last frame's value.
        // The int cast truncates toward zero, so 12.7 seconds displays as 12.
        gameTime = (int)gametime;
        if (!isGamePuased && !isGameOver && isGameStart)

        {
            if (gametime >= 0)

                gametime -= Time.deltaTime;

            else {
                rotateCamera.SetActive(true);

                // Every frame spent in this branch starts another coroutine. Dia_Failed sets
                // isGameOver, so only the first coroutine to finish opens the dialog, and the
                // countdown then stops because of the flag check above.
                StartCoroutine(timeforDialogue());
            }
        }
    }
    public void Dia_Success() {

        // This runs before the state check, so the value can change even outside play. It is the
        // scene index minus 2, so scene 5 stores 3, and it is only ever raised.
        if (PlayerPrefs.GetInt("unlockedLevels") < Application.loadedLevel - 2) {
            PlayerPrefs.SetInt("unlockedLevels", Application.loadedLevel-2);
        }
        if (!isGamePuased && !isGameOver && isGameStart)
		{

                Time.timeScale = 0;
                dia_success.SetActive(true);
                AdsTest._ShowAdmobIntertitial();

                isGameOver = true;
                // The fixed 200 replaces any score gathered during play before it is added to the
                // stored totalScore.
                score = 200;
            DeactiveActiveAll(false);
            //total score count
            PlayerPrefs.SetInt("totalScore", PlayerPrefs.GetInt("totalScore") + score);
            AudioListener.volume = 0;
        }
    }
    public void Dia_Failed() {
        if (!isGamePuased && !isGameOver && isGameStart) {
            Time.timeScale = 0;
            AudioListener.volume = 0;
            isGameOver = true;
            AdsTest._ShowAdmobIntertitial();
            dia_failed.SetActive(true);
            DeactiveActiveAll(false);

        }
    }
    public void Dia_Paused() {
        if (!isGamePuased && !isGameOver && isGameStart) {
            // The coroutine polls in real time every half second, so it keeps running after
            // timeScale is set to 0 below.
            StartCoroutine(ShowUnityAdWhenReady ()); 
            AudioListener.volume = 0;
            isGamePuased = true;
            Time.timeScale = 0;
            dia_pause.SetActive(true);
            DeactiveActiveAll(false);
        }
    }
    public void Btn_MainMenu() {
        Time.timeScale = 1f;
        AudioListener.volume = 1;
        loading.SetActive(true);
        Application.LoadLevel(0);

    }
    public void Btn_Paused() {
        Dia_Paused();
    }
    public void Btn_Restart() {
        Time.timeScale = 1f;
        loading.SetActive(true);
        AudioListener.volume = 1;
        Application.LoadLevel(Application.loadedLevel);
    }

    public void Btn_Resume() {
        isGamePuased = false;
        Time.timeScale = 1;
        AudioListener.volume = 1;
        dia_pause.SetActive(false);
        DeactiveActiveAll(true);
    }

    public void Btn_Next() {
        loading.SetActive(true);
        AudioListener.volume = 1f;
        Time.timeScale = 1;
        Application.LoadLevel(Application.loadedLevel + 1);
    }
    /// <summary>
    /// True shows and false hides every object in hideAll. Dialogs pass false, and BtnOk,
    /// Btn_Resume and the other Ok buttons pass true.
    /// </summary>
    public void DeactiveActiveAll(bool a) {
        foreach (GameObject hideObj in hideAll) {
            hideObj.SetActive(a);
        }
    }
    public void BtnOk() {
        controlCanvas.SetActive(true);

        // The player car's Rigidbody is made non-kinematic so physics starts moving it once play
        // begins.
        playerCar.GetComponent<Rigidbody>().isKinematic = false;
        

        AudioListener.volume = 1;

        objective.SetActive(false);
        // Setting this flag starts the countdown in Update and lets the dialog methods act.
        isGameStart = true;
        DeactiveActiveAll(true);
        Time.timeScale = 1f;
        AudioListener.volume = 1;
        if (activeVehicles.Length != 0) {

            for (int i = 0; i < activeVehicles.Length; i++) {
                // Only the vehicle whose index equals the stored SelectedTruck preference is
                // turned on, and the others keep their current state. An index outside the array
                // turns none on.
                if (i == PlayerPrefs.GetInt("SelectedTruck")) {
                    activeVehicles[i].SetActive(true);
                }
            }
        }
    }
    public void BtnOk3()
    {
        AudioListener.volume = 1;
        DeactiveActiveAll(true);
        Time.timeScale = 1f;
        // BtnOk3 finds the player by the "Player" tag instead of using the playerCar field, so an
        // object with that tag and a Rigidbody must be present.
        GameObject.FindGameObjectWithTag("Player").GetComponent<Rigidbody>().isKinematic = false;
    }
    public void BtnOk2() {
        AudioListener.volume = 1;
        DeactiveActiveAll(true);
        Time.timeScale = 1f;
    }

    public void BtnOk4() {
        AudioListener.volume = 1;
        DeactiveActiveAll(true);
        Time.timeScale = 1f;
    }
    
    public void BtnLevels() {
        AudioListener.volume = 1;
        loading.SetActive(true);
        Application.LoadLevel(2);
    }
    IEnumerator timeforDialogue() {
        
        // Because this is scaled time, the wait stalls while Time.timeScale is 0.
        yield return new WaitForSeconds(4f);
        Dia_Failed();

    }

    IEnumerator ShowUnityAdWhenReady()
    {
        while (!Advertisement.IsReady())
            yield return new WaitForSecondsRealtime(0.5f);
        Advertisement.Show();
    }
}
