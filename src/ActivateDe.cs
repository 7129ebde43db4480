/*
 * Runs the title screen, main menu, character select and in-game music for a game that may have
 * one to four players. Start shows the blinking prompt through the Deactivate coroutine and plays
 * the intro audio. While startGame is false, Update moves through the menu screens using a set of
 * shared bool flags (mainMenu, canExit, Exitgame, characterSelected, characterControl), then polls
 * each player's select keys. Pressing E sets startGame and nPlayers. After that, Update only
 * handles retry on zero lives and the super-form music, reading state from the PlayerController
 * found in Start.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SceneManagement;

public class ActivateDe : MonoBehaviour
{
    /// <summary>
    /// IAudio plays from Start until Space opens the main menu, where MAudio takes over; NAudio
    /// starts when E begins the game.
    /// </summary>
    [SerializeField] AudioSource IAudio, MAudio, NAudio;
    /// <summary>
    /// In single player, the index into SuperForms is selectedCharacter (0 to 3); with more
    /// players, it is a random index from 0 to 2.
    /// </summary>
    [SerializeField] AudioSource[] SuperForms;
    public AudioClip[] SuperSongs;
    public GameObject Intro,Me,Controles;
    /// <summary>
    /// Up sets canExit and Down sets Exitgame, and each clears the other. canExit starts false, so
    /// a held Space cannot open character select until Up has been pressed.
    /// </summary>
    bool mainMenu, canExit, Exitgame;
    public bool startGame;
    /// <summary>
    /// characterSelected is true while the character select screen is open and gates every
    /// per-player key. characterControl is true while the controls panel is shown.
    /// </summary>
    bool characterSelected,characterControl;
    /// <summary>
    /// Each array holds two highlight objects: Up shows Seleccion1, and Down shows Seleccion2.
    /// </summary>
    public GameObject[] Seleccion1, Seleccion2;
    public GameObject mainMenus,Personajes,Personajes2,Personajes3,Personajes4,P3Cam;
    /// <summary>
    /// P2, P3 and P4 are set the first time that player presses one of their select keys; E reads
    /// them to set nPlayers.
    /// </summary>
    public bool P2,P3,P4,GameActive;
    public int nPlayers = 1;
    public GameObject Jugadores,Jugadores2,Jugadores3,Jugadores4,cam;
    /// <summary>
    /// The model index and the HUD index step together but wrap by their own array lengths.
    /// </summary>
    public int selectedCharacter;
    public GameObject[] characters;
    public int HUDselectedCharacter;
    public GameObject[] HUDcharacters;

    public int selectedCharacter2;
    public GameObject[] characters2;
    public int HUDselectedCharacter2;
    public GameObject[] HUDcharacters2;

    public int selectedCharacter3;
    public GameObject[] characters3;
    public int HUDselectedCharacter3;
    public GameObject[] HUDcharacters3;

    public int selectedCharacter4;
    public GameObject[] characters4;
    public int HUDselectedCharacter4;
    public GameObject[] HUDcharacters4;

/// <summary>
/// PC is read every frame for lives, chaos count, super form and animator, so an object tagged
/// Player must carry a PlayerController.
/// </summary>
PlayerController PC;
    void Start()
    {
        // characters[0] is shown as the default choice; the Next and Previous methods hide it
        // explicitly on their first use.
        characters[0].SetActive(true);
        PC = GameObject.FindGameObjectWithTag("Player").GetComponent<PlayerController>();
        P2 = false;
        P3 = false;
        P4 = false;
        Me.SetActive(true);
        StartCoroutine(Deactivate());
        IAudio.Play();
    }
    /// <summary>
    /// The loop condition holds as i counts up from 0, so Me is toggled repeatedly: hidden for 1
    /// second, then shown for 1 second.
    /// </summary>
    IEnumerator Deactivate()
    {
        for (int i = 0; i > -1; i++)
        { 
            yield return new WaitForSeconds(1);
            Me.SetActive(false);
            yield return new WaitForSeconds(1);
            Me.SetActive(true);
        }
    }
    
    void Update()
    {
        
        // Everything in this block only runs before E starts the game.
        if (startGame == false)
        {
            PC.baseAn.SetBool("Muerto", false);
            // GetKey fires on every frame the key is held. mainMenu makes this branch run only
            // once.
            if (Input.GetKey(KeyCode.Space) && mainMenu == false)
            {
                IAudio.Stop();
                MAudio.Play();
                
                Intro.SetActive(false);
                Me.SetActive(false);
                mainMenu = true;
                mainMenus.SetActive(true);
            }
            // Down selects the exit option. Because of the else, Space quits only on a frame where
            // Down is not held.
            if (Input.GetKey(KeyCode.DownArrow) || Input.GetKey(KeyCode.S))
            {
                Seleccion1[0].SetActive(false);
                Seleccion1[1].SetActive(false);  
                Seleccion2[0].SetActive(true);
                Seleccion2[1].SetActive(true);
                Exitgame = true;
                canExit = false;
            }
            else if(Input.GetKeyDown(KeyCode.Space) && Exitgame == true)
            {
                QuitGame();
            }
            
            if (Input.GetKey(KeyCode.UpArrow)|| Input.GetKey(KeyCode.W))
            {

                Seleccion1[0].SetActive(true);
                Seleccion1[1].SetActive(true);   
                Seleccion2[0].SetActive(false);
                Seleccion2[1].SetActive(false);
                Exitgame = false;
                canExit = true;
            }
            // Space opens character select only after Up has chosen the start option; it
            // reactivates the same objects on every frame it is held.
            if (Input.GetKey(KeyCode.Space) && canExit != false)
            {
                Personajes.SetActive(true);
                mainMenus.SetActive(false);
                characterSelected = true;
                Jugadores.SetActive(true);
            }
            if (Input.GetKeyDown(KeyCode.Escape) && characterSelected == true)
            {
                Personajes.SetActive(false);
                mainMenu = true;
                mainMenus.SetActive(true);
                characterSelected = false;
            }
            // nPlayers comes from the join flags. All three flags give 4; P2 and P3 without P4
            // gives 3 and enables P3Cam; P2 alone gives 2. Any other combination leaves the
            // current value, which defaults to 1.
            if (Input.GetKeyDown(KeyCode.E) && characterSelected == true)
            {
                MAudio.Stop();
                NAudio.Play();
                if (P4 == true && P3 == true && P2 == true)
                {
                    nPlayers = 4;
                }
                if (P3 == true && P4 == false && P2 == true)
                {
                    nPlayers = 3;
                    P3Cam.SetActive(true);
                }
                if (P2 == true && P3 == false && P4 == false)
                {
                    nPlayers = 2;
                }
                Personajes.SetActive(false);
                startGame = true;
                GameActive = true;
                // Turns off the menu camera once play begins.
                cam.SetActive(false);

            }
            // Leaving the controls panel restores the same state that the Space branch sets when
            // it opens character select.
            if (Input.GetKeyDown(KeyCode.Escape) && characterControl == true)
            {
                Controles.SetActive(false);
                characterControl = false;
                Personajes.SetActive(true);
                mainMenus.SetActive(false);
                characterSelected = true;
                Jugadores.SetActive(true);
            }
            // Clearing characterSelected while the controls panel is shown blocks the join keys,
            // the select keys and E.
            if (Input.GetKeyDown(KeyCode.Q) && characterSelected == true)
            {
                Controles.SetActive(true);
                characterControl = true;
                characterSelected = false;
            }
            // Each PlayerN method returns without doing anything unless characterSelected is true.
            Player1();
            Player2();
            Player3();
            Player4();
        }
        // This check runs even after the game starts. When lives reach zero, Escape or Space
        // reloads the scene.
        if(PC.vidas <= 0)
        {
            if(Input.GetKeyDown(KeyCode.Escape) || Input.GetKeyDown(KeyCode.Space))
            {
                Retry();
            }
        }
        // On every frame where currentChaos equals 6 and superForm is false, Play is called again.
        // In single player the clip follows selectedCharacter; character 0 leaves NAudio playing,
        // while characters 1 to 3 stop it.
        if(nPlayers < 2 && PC.superForm == false && selectedCharacter == 0 && PC.currentChaos == 6)
        {
            SuperForms[0].Play();
        }
        if(nPlayers < 2 && PC.superForm == false && selectedCharacter == 1 && PC.currentChaos == 6)
        {
            NAudio.Stop();
            SuperForms[1].Play();
        }
        if(nPlayers < 2 && PC.superForm == false && selectedCharacter == 2 && PC.currentChaos == 6)
        {
            NAudio.Stop();
            SuperForms[2].Play();
        }
        if(nPlayers < 2 && PC.superForm == false && selectedCharacter == 3 && PC.currentChaos == 6)
        {
            NAudio.Stop();
            SuperForms[3].Play();
        }
        // The integer Random.Range(0, 3) returns 0, 1 or 2, so these branches never choose
        // SuperForms[3]. Only the two-player case stops NAudio.
        if(nPlayers == 2 && PC.superForm == false && PC.currentChaos == 6)
        {
            NAudio.Stop();
            SuperForms[UnityEngine.Random.Range(0, 3)].Play();
        }
        if(nPlayers == 3 && PC.superForm == false && PC.currentChaos == 6)
        {
            SuperForms[UnityEngine.Random.Range(0, 3)].Play();
        }
        if(nPlayers == 4 && PC.superForm == false && PC.currentChaos == 6)
        {
            SuperForms[UnityEngine.Random.Range(0, 3)].Play();
        }
    }
    /// <summary>
    /// Reloading the active scene by name resets all the fields and flags of this component.
    /// </summary>
    void Retry()
    {
        SceneManager.LoadScene(SceneManager.GetActiveScene().name);
    }

    public void QuitGame()
    {
        Application.Quit();
    }
    /// <summary>
    /// Player 1 uses D for next and A for previous and sets no join flag, since this player is
    /// always counted.
    /// </summary>
    void Player1()
    {
        if (Input.GetKeyDown(KeyCode.D) && characterSelected == true)
        {
            NextCharacter();
        }

        if (Input.GetKeyDown(KeyCode.A) && characterSelected == true)
        {

            PreviousCharacter();
        }
    }
    /// <summary>
    /// Player 4 uses L and J; the first press also sets P4 and shows the Personajes4 panel.
    /// </summary>
    void Player4()
    {
        if (Input.GetKeyDown(KeyCode.L) && characterSelected == true)
        {
            P4 = true;
            Personajes4.SetActive(true);
            NextCharacter4();
        }

        if (Input.GetKeyDown(KeyCode.J) && characterSelected == true)
        {
            P4 = true;
            Personajes4.SetActive(true);
            PreviousCharacter4();
        }
    }
    /// <summary>
    /// Player 2 uses the right and left arrows, which sets P2 and shows the Personajes2 panel.
    /// </summary>
    void Player2()
    {
        if (Input.GetKeyDown(KeyCode.RightArrow) && characterSelected == true)
        {
            Personajes2.SetActive(true);
            P2 = true;
            NextCharacter2();
        }

        if(Input.GetKeyDown(KeyCode.LeftArrow) && characterSelected == true)
        {
            Personajes2.SetActive(true);
            PreviousCharacter2();
            P2 = true;
        }
    }void Player3()
    {
        // Player 3 uses H and F, which sets P3 and shows the Personajes3 panel.
        if (Input.GetKeyDown(KeyCode.H) && characterSelected == true)
        {
            P3 = true;
            Personajes3.SetActive(true);
            NextCharacter3();
        }

        if(Input.GetKeyDown(KeyCode.F) && characterSelected == true)
        {
            P3 = true;
            Personajes3.SetActive(true);
            PreviousCharacter3();
        }
    }
    /// <summary>
    /// Hides the current model, advances with wraparound and shows the new one. For example, with 4
    /// characters, index 3 becomes (3 + 1) % 4 = 0.
    /// </summary>
    public void NextCharacter()
    {
        characters[0].SetActive(false);
        characters[selectedCharacter].SetActive(false);
        selectedCharacter = (selectedCharacter + 1) % characters.Length;
        characters[selectedCharacter].SetActive(true);
        
        HUDcharacters[HUDselectedCharacter].SetActive(false);
        HUDselectedCharacter = (HUDselectedCharacter + 1) % HUDcharacters.Length;
        HUDcharacters[HUDselectedCharacter].SetActive(true);
    }
    /// <summary>
    /// Steps back and wraps negatives. For example, with 4 characters, 0 becomes -1, then -1 + 4 =
    /// 3.
    /// </summary>
    public void PreviousCharacter()
    {
        characters[0].SetActive(false);
        characters[selectedCharacter].SetActive(false);
        selectedCharacter--;
        if (selectedCharacter < 0)
        {
            selectedCharacter += characters.Length;
        }
        characters[selectedCharacter].SetActive(true);

        HUDcharacters[HUDselectedCharacter].SetActive(false);
        HUDselectedCharacter--;
        if (HUDselectedCharacter < 0)
        {
            HUDselectedCharacter += HUDcharacters.Length;
        }
        HUDcharacters[HUDselectedCharacter].SetActive(true);
    }
    /// <summary>
    /// This method also enables Jugadores2, so player 2's preview appears on their first press. The
    /// versions for players 3 and 4 follow the same pattern.
    /// </summary>
    public void NextCharacter2()
    {
        Jugadores2.SetActive(true);
        characters2[0].SetActive(false);
        characters2[selectedCharacter2].SetActive(false);
        selectedCharacter2 = (selectedCharacter2 + 1) % characters2.Length;
        characters2[selectedCharacter2].SetActive(true);

        HUDcharacters2[HUDselectedCharacter2].SetActive(false);
        HUDselectedCharacter2 = (HUDselectedCharacter2 + 1) % HUDcharacters2.Length;
        HUDcharacters2[HUDselectedCharacter2].SetActive(true);
    }
    /// <summary>
    /// Steps player 2 back with the same negative wraparound that PreviousCharacter uses.
    /// </summary>
    public void PreviousCharacter2()
    {
        Jugadores2.SetActive(true);
        characters2[0].SetActive(false);
        characters2[selectedCharacter2].SetActive(false);
        selectedCharacter2--;
        if (selectedCharacter2 < 0)
        {
            selectedCharacter2 += characters2.Length;
        }
        characters2[selectedCharacter2].SetActive(true);

        HUDcharacters2[HUDselectedCharacter2].SetActive(false);
        HUDselectedCharacter2--;
        if (HUDselectedCharacter2 < 0)
        {
            HUDselectedCharacter2 += HUDcharacters2.Length;
        }
        HUDcharacters2[HUDselectedCharacter2].SetActive(true);
    }
    /// <summary>
    /// Does the same as NextCharacter2 for player 3, using Jugadores3 and the third set of arrays.
    /// </summary>
    public void NextCharacter3()
    {
        Jugadores3.SetActive(true);
        characters3[0].SetActive(false);
        characters3[selectedCharacter3].SetActive(false);
        selectedCharacter3 = (selectedCharacter3 + 1) % characters3.Length;
        characters3[selectedCharacter3].SetActive(true);

        HUDcharacters3[HUDselectedCharacter3].SetActive(false);
        HUDselectedCharacter3 = (HUDselectedCharacter3 + 1) % HUDcharacters3.Length;
        HUDcharacters3[HUDselectedCharacter3].SetActive(true);
    }
    /// <summary>
    /// Steps player 3 back, wrapping below zero to the last entry.
    /// </summary>
    public void PreviousCharacter3()
    {
        Jugadores3.SetActive(true);
        characters3[0].SetActive(false);
        characters3[selectedCharacter3].SetActive(false);
        selectedCharacter3--;
        if (selectedCharacter3 < 0)
        {
            selectedCharacter3 += characters3.Length;
        }
        characters3[selectedCharacter3].SetActive(true);

        HUDcharacters3[HUDselectedCharacter3].SetActive(false);
        HUDselectedCharacter3--;
        if (HUDselectedCharacter3 < 0)
        {
            HUDselectedCharacter3 += HUDcharacters3.Length;
        }
        HUDcharacters3[HUDselectedCharacter3].SetActive(true);
    }
    /// <summary>
    /// Does the same as NextCharacter2 for player 4, using Jugadores4 and the fourth set of arrays.
    /// </summary>
    public void NextCharacter4()
    {
        Jugadores4.SetActive(true);
        characters4[0].SetActive(false);
        characters4[selectedCharacter4].SetActive(false);
        selectedCharacter4 = (selectedCharacter4 + 1) % characters4.Length;
        characters4[selectedCharacter4].SetActive(true);

        HUDcharacters4[HUDselectedCharacter4].SetActive(false);
        HUDselectedCharacter4 = (HUDselectedCharacter4 + 1) % HUDcharacters4.Length;
        HUDcharacters4[HUDselectedCharacter4].SetActive(true);
    }
    /// <summary>
    /// Steps player 4 back, wrapping below zero to the last entry.
    /// </summary>
    public void PreviousCharacter4()
    {
        Jugadores4.SetActive(true);
        characters4[0].SetActive(false);
        characters4[selectedCharacter4].SetActive(false);
        selectedCharacter4--;
        if (selectedCharacter4 < 0)
        {
            selectedCharacter4 += characters4.Length;
        }
        characters4[selectedCharacter4].SetActive(true);

        HUDcharacters4[HUDselectedCharacter4].SetActive(false);
        HUDselectedCharacter4--;
        if (HUDselectedCharacter4 < 0)
        {
            HUDselectedCharacter4 += HUDcharacters4.Length;
        }
        HUDcharacters4[HUDselectedCharacter4].SetActive(true);
    }

    
}
