/*
 * Plays the intro: it types information letter by letter with a sound, then reveals the items one
 * per second while scene 1 loads in the background. After any key press it fades fadeImage to
 * opaque and then lets the loaded scene activate.
 */
using System.Collections;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;

public class StartDialogue : MonoBehaviour
{
    public float letterPerSec = 5f;
    public Image fadeImage;
    public string information;
    public GameObject[] items;
    public Text dialogText;
    public AudioClip letterSound;
    public AudioClip itemSound;
    AudioSource audioSource;
    IEnumerator DisplayText(string textToDisplay)
    {
        int letterCounter = 0;
        int stringLetterCount = textToDisplay.Length;

        dialogText.text = "";

        while (letterCounter < stringLetterCount)
        {
            dialogText.text += textToDisplay[letterCounter++].ToString();
            audioSource.PlayOneShot(letterSound);
            // Checks the character just added: an exclamation mark pauses one second, others
            // 1/letterPerSec, e.g. 5 gives 0.2 s.
            if (textToDisplay[letterCounter-1] == '!')
            {
                yield return new WaitForSeconds(1f);
            }
            else
            {
                yield return new WaitForSeconds(1f / letterPerSec);
            }

        }
        StartCoroutine(DisplayTextSecondPhase(items));
    }
    IEnumerator DisplayTextSecondPhase(GameObject[] GOsToDisplay)
    {
        AsyncOperation load = SceneManager.LoadSceneAsync(1);
        // Activation is held until the fade finishes.
        load.allowSceneActivation = false;
        int GOCounter = 0;
        int GOCount = GOsToDisplay.Length;

        while (GOCounter < GOCount)
        {
            audioSource.PlayOneShot(letterSound);
            GOsToDisplay[GOCounter++].SetActive(true);
            yield return new WaitForSecondsRealtime(1);
        }

        while (!Input.anyKeyDown)
        {
            yield return null;
        }

        // Alpha rises by 0.025 every 0.025 real seconds, reaching opaque in about one second.
        float fade = 0;
        while (fade < 1)
        {
            Color tmp = fadeImage.color;
            tmp.a = fade;
            fadeImage.color = tmp;
            fade += 25 * .001f;
            yield return new WaitForSecondsRealtime(.025f);
        }

        load.allowSceneActivation = true;
        yield return 0;

    }
    // Start is called before the first frame update
    void Start()
    {
        // The inspector value of dialogText is replaced by this object's own Text.
        dialogText = GetComponent<Text>();
        audioSource = GetComponent<AudioSource>();
        StartCoroutine(DisplayText(information.Replace("\\n", "\n")));
    }

}
