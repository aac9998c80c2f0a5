/*
 * Wires the main menu buttons when the scene starts: play loads build index 1, quit exits the
 * application, and the two credits buttons swap which panel is shown.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;

public sealed class Menu : MonoBehaviour
{
    [SerializeField] Button play, quit, credits;

    [Space]
    [SerializeField] GameObject panel1;
    [SerializeField] GameObject panel2;

    [Space]
    [SerializeField] Button quitCredits;


    void Start()
    {
        //Start button
        play.onClick.AddListener(() => { SceneManager.LoadScene(1); });

        //Exit button
        quit.onClick.AddListener(() => { Application.Quit(); });

        //Open credits
        credits.onClick.AddListener(() => 
        {
            // Only one panel is active at a time, so opening the credits hides the first.
            panel1.SetActive(false);
            panel2.SetActive(true);
        });

        //Close credits
        quitCredits.onClick.AddListener(() => 
        {
            panel2.SetActive(false);
            panel1.SetActive(true);
        });
    }
}
