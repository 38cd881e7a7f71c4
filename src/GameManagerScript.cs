/*
 * Runs one round: it fades in, counts down, then lets the timer and player input run. When the
 * timer ends it plays a game-over video, decides win or loss by whether every SpawnPoint is empty,
 * and types the ending text. playPerm and IsGameOver gate both the timer here and the movement
 * input read by IsometricMovement. ChangeRoom moves the player and retargets the camera, and
 * Interactable calls SetHandText to show the held item. The scene reload is preloaded at game over
 * and activates only when reloadKey is pressed.
 */
using System.Collections;
using UnityEngine;
using UnityEngine.Video;
using UnityEngine.UI;
using UnityEngine.SceneManagement;


public class GameManagerScript : MonoBehaviour
{
    public float handLetterPerSec = 25;
    public VideoPlayer gameOverVideo;
    public float startTime = 60;
    public Text timerText;
    public int letterPerSec = 25;
    public Text startText;
    public Text handText;
    public Image handImage;
    public GameObject[] rooms;
    public Transform[] doorways;
    public KeyCode reloadKey;
    private int activeRoom;
    public string winString;
    public string loseString;
    public Text endText;
    public GameObject endingImage;
    public GameObject gameplayOBJ;
    public AudioClip elevatorClip;
    public AudioClip letterClip;

    public bool IsGameOver
    {
        get { return isGameOver; }
    }
    public bool playPerm;
    float timer;
    bool isGameOver;
    Transform player;
    CameraScript cScript;
    AudioSource aSource;
    bool won;
    IEnumerator handRoutine;
    /// <summary>
    /// True when no active SpawnPoint still holds a child object, and also true when there are no
    /// spawn points. It stops at the first occupied point and logs only the empty ones checked
    /// before it.
    /// </summary>
    private bool success
    {
        get
        {
            var spawnPointList = FindObjectsOfType<SpawnPoint>();
            int c = spawnPointList.Length;
            bool allEmpty = true;
            for (int i = 0; i < c; i++)
            {
                if (!spawnPointList[i].IsEmpty())
                {
                    allEmpty = false;
                    break;
                }
                Debug.Log(spawnPointList[i].name + " " + (!spawnPointList[i].IsEmpty()).ToString());
            }
            return allEmpty;
        }
    }


    IEnumerator DisplayText(string textToDisplay, Text UITextToDisplay)
    {
        // Turns literal backslash-n pairs, as typed in inspector strings, into real line breaks,
        // then appends the credits block.
        textToDisplay = textToDisplay.Replace("\\n", "\n");
        textToDisplay += "\n\n\n---------Art---------\nAlex Rowan\nSam Tarrow\nJamie Lind\nRobin Hale\n\n-----Programming-----\nChris Morrow\n\nSpecial Thanks to\nTaylor Brook\nMorgan Ellery\nFor Musics and Sound Effects!";
        int letterCounter = 0;
        int stringLetterCount = textToDisplay.Length;

        UITextToDisplay.text = "";

        while (letterCounter < stringLetterCount)
        {
            UITextToDisplay.text += textToDisplay[letterCounter++].ToString();
            // Shows one character per 1/letterPerSec seconds, e.g. 25 gives 0.04 s per letter.
            yield return new WaitForSeconds(1f / letterPerSec);
        }
    }
    IEnumerator ReloadScene()
    {
        AsyncOperation load = SceneManager.LoadSceneAsync(SceneManager.GetActiveScene().buildIndex);
        // With activation held, the scene loads in the background, and Unity keeps isDone false
        // until activation is allowed, so in practice the loop waits for reloadKey.
        load.allowSceneActivation = false;

        while (!load.isDone && !Input.GetKeyDown(reloadKey))
        {
            yield return null;
        }

        load.allowSceneActivation = true;
    }

    IEnumerator Begin()
    {
        endingImage.SetActive(true);
        endingImage.GetComponent<Image>().color = Color.black;

        Image fadeImage = endingImage.GetComponent<Image>();

        startText.text = "3"; 
        // Alpha drops by 0.025 every 0.025 real seconds, so the black overlay fades out in about
        // 40 steps, roughly one second, regardless of timeScale.
        float fade = 1; 
        while (fade > 0)
        {
            Color tmp = fadeImage.color;
            tmp.a = fade;
            fadeImage.color = tmp;
            fade -= 25 * .001f;
            yield return new WaitForSecondsRealtime(.025f);
        }
        yield return new WaitForSeconds(1f);
        aSource.PlayOneShot(letterClip);
        startText.text = "2";
        yield return new WaitForSeconds(1f);
        aSource.PlayOneShot(letterClip);
        startText.text = "1";
        yield return new WaitForSeconds(1f);
        aSource.PlayOneShot(letterClip);
        startText.text = "GO!";
        // Play starts at GO, because Update and the player's movement input both check playPerm.
        playPerm = true;
        yield return new WaitForSeconds(1f);
        startText.text = "";
        endingImage.SetActive(false);
        endingImage.GetComponent<Image>().color = Color.black;
        // Plays whatever clip the AudioSource holds; EndingMessage later swaps in elevatorClip.
        aSource.Play();
    }

    void Start()
    {
        player = GameObject.FindGameObjectWithTag("Player").transform;
        cScript = FindObjectOfType<CameraScript>();
        aSource = GetComponent<AudioSource>();
        ResetTimer();
        // Index 5 puts the player at doorways[5] and points the camera at rooms[2].
        ChangeRoom(5);
        StartCoroutine(Begin());
    }

    void Update()
    {
        if (!isGameOver && playPerm)
            UpdateTimer();
    }

    void UpdateTimer()
    {

        // Above 10 seconds the text shows truncated whole seconds, e.g. 23.8 shows 23.
        if (timer > 10f)
        {
            timer -= Time.deltaTime;
            int intTimer = (int)timer;
            timerText.text = intTimer.ToString("0");
        }
        else if (timer > 0.0f)
        {
            // In the last 10 seconds the "0" format rounds instead, e.g. 9.6 shows 10, and the
            // text turns red and large.
            timer -= Time.deltaTime;
            timerText.text = timer.ToString("0");
            timerText.color = Color.red;
            timerText.fontSize = 200;
        }
        else if (!isGameOver)
        {
            // Runs once the timer is zero or below; GameOver sets isGameOver, so this runs only
            // once.
            GameOver();
        }
    }

    void GameOver()
    {
        // The next round's scene starts loading now, while the video and ending play, and is
        // swapped in only on reloadKey.
        StartCoroutine(ReloadScene());
        timer = 0;
        timerText.text = timer.ToString("0");
        isGameOver = true;
        gameOverVideo.targetCameraAlpha = 1f;
        // When the video reaches its end, VideoAlphaZero takes over and shows the ending.
        gameOverVideo.loopPointReached += VideoAlphaZero;
        endingImage.SetActive(true);
        endingImage.GetComponent<Image>().color = Color.black;
        aSource.Stop();
        gameOverVideo.Play();
    }

    void VideoAlphaZero(VideoPlayer vp)
    {
        // The win check happens only here, after the video, reading the spawn points as they are
        // at that moment.
        won = success;
        gameOverVideo.targetCameraAlpha = 0f;
        vp.transform.gameObject.SetActive(false);
        endingImage.GetComponent<Image>().color = Color.white;
        EndingMessage();
    }

    void EndingMessage()
    {
        aSource.clip = elevatorClip;
        aSource.loop = true;
        aSource.Play();
        // Hiding gameplayOBJ also hides the marker that Interaction parents under it.
        gameplayOBJ.SetActive(false);
        if (won)
        {
            StartCoroutine(DisplayText(winString, endText));
        }
        else
        {
            StartCoroutine(DisplayText(loseString, endText));
        }
    }

    public void ResetTimer()
    {
        timer = startTime;
    }

    public void ChangeRoom(int index)
    {
        // The player takes the doorway's x and y but is always placed at depth 2.
        Vector3 newPos = new Vector3(doorways[index].position.x, doorways[index].position.y, 2);
        player.position = newPos;

        // Integer division maps two doorway indices to each room, e.g. 4 and 5 both go to
        // rooms[2].
        cScript.targetPos = rooms[index / 2].transform.position;

    }
    IEnumerator DisplayHandName(string itemName)
    {
        int letterCounter = 0;
        int stringLetterCount = itemName.Length;

        handText.text = "";

        while (letterCounter < stringLetterCount)
        {
            handText.text += itemName[letterCounter++].ToString();
            yield return new WaitForSeconds(1f / handLetterPerSec);
        }
    }
    public void SetHandText(string itemName, Sprite img)
    {
        // Stops the previous typing routine so that two routines never append into handText
        // together.
        if (handRoutine != null)
            StopCoroutine(handRoutine);
        handRoutine = DisplayHandName(itemName);
        StartCoroutine(handRoutine);
        handImage.sprite= img;
        // An empty name, as sent on delivery, hides the hand image.
        if(itemName== "")
            handImage.transform.gameObject.SetActive(false);
        else
            handImage.transform.gameObject.SetActive(true);
    }
}
