/*
 * Drives the game's UI: a timed sorting round, tutorial panels with a scripted boss sequence, exit
 * menus, and score reporting to a remote event service through RestSharp. In a round, the names in
 * loot are shown one at a time and the player picks a container for each. StartContainers opens
 * the round, FixedUpdate counts down and advances through UpdateLoot, Assess scores each pick, and
 * EndLoot closes the round when the list is empty. Start stores the instance in canvas and runs
 * CheckIfEvent; its inEvent flag, together with the scene name "2", decides which exit and score
 * panels appear.
 */
using System.Collections;
using RestSharp;
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;
using UnityEngine.EventSystems;

public class CanvasScript : MonoBehaviour
{
    /// <summary>
    /// Names of collected items still to be sorted. Index 0 is the item on screen, and each timeout
    /// or Assess call removes it.
    /// </summary>
    public List<string> loot = new List<string>();
    /// <summary>
    /// Seconds left for the current item; below zero means expired. The starting value of -1 does
    /// nothing until elements[1] is active, because FixedUpdate only acts on expiry while that
    /// panel is shown.
    /// </summary>
    float timer = -1;
    /// <summary>
    /// Set to the running instance in Start, so other scripts can reach it without a reference.
    /// </summary>
    public static CanvasScript canvas;
    /// <summary>
    /// Shape of the event returned by the service; RestSharp fills these properties from the JSON
    /// response by name.
    /// </summary>
    public class GameEvent
    {
    public DateTime begins {get;set;}
    public DateTime ends {get;set;}
    public bool enabled {get;set;}
    public string id {get;set;}
    public string name {get;set;}
    }
    /// <summary>
    /// Request body for the score PUT; SendScore sets only scoreToAdd.
    /// </summary>
    public class AddScore 
    { 
    public string gameEventId {get;set;}
    public string participantId {get;set;}
    public int scoreToAdd {get;set;}
    }
    /// <summary>
    /// Participant record from the service; GetGlobalScore reads score and attempts to show an
    /// average.
    /// </summary>
    public class Participant
    {
     public string id {get;set;}
     public string name {get;set;}
     public int score {get;set;}
     public int attempts {get;set;}
    }
    public GameObject[] elements;
    public Sprite[] images;
    public GameObject[] tutorialElements;
    public GameObject player;
    /// <summary>
    /// Container type (1 to 5) the current item belongs in. UpdateLoot sets it and Assess compares
    /// it with the chosen type.
    /// </summary>
    int lootType;
    [HideInInspector]
    public int score;
    /// <summary>
    /// Added to score only for the elements[19] readout each step; nothing else in this class
    /// changes it.
    /// </summary>
    [HideInInspector]
    public int tempScore;
    int displayScore;
    /// <summary>
    /// Size of loot when the round started, kept so EndLoot can compare against it after items are
    /// removed.
    /// </summary>
    int currentLootCount;
    /// <summary>
    /// Correct and wrong picks in the current round, reset by StartContainers and read by EndLoot
    /// to choose the summary text.
    /// </summary>
    float currentScore;
    float currentNegativeScore;
    public GameObject[] encParts;
    bool scaleUpBoss;
    bool whiteFade;
    /// <summary>
    /// Resting local position for the floating effect; TurnOnEncapuchado overwrites it with
    /// encParts[3]'s position when the figure appears.
    /// </summary>
    [SerializeField]
     Vector3 encPos;
     bool doEncFloating;
     public GameObject[] hearts;
     public Button[] ctrls;
     public EventTrigger[] triggersList;
     /// <summary>
     /// True only when CheckIfEvent found an enabled event whose time window contains the current
     /// time.
     /// </summary>
     bool inEvent;
     public AudioSource containerSound;
    
    public AudioClip[] sounds;
    /// <summary>
    /// Retry counters kept as fields, so the three retries are counted across all calls on this
    /// instance, not per call.
    /// </summary>
    int getScoreAttempts = 0;
    int sendScoreAttempts = 0;
    // Base address of the event service.
    public string apiUrl = "https://game-events-api.example";

    private void Start()
    {
        canvas = this;
        // CheckIfEvent makes a synchronous request when the event prefs are set, so startup waits
        // for the service.
        CheckIfEvent();
        elements[20].SetActive(false);
        elements[21].SetActive(false);
    }

    private void FixedUpdate()
    {
        // When the countdown has run out during a round, an item already on screen is dropped
        // unscored. Otherwise this is the first expiry after StartContainers, so the item image
        // and label are shown. UpdateLoot then loads the next item with a fresh 3 s, or ends the
        // round. Example: StartContainers sets 3.5, so the first item appears after about 3.5 s.
        if(timer < 0)
        {
            if(elements[1].activeSelf)
            {
                if(elements[2].activeSelf)
                {
                    loot.RemoveAt(0);
                }
                else
                {
                    elements[2].SetActive(true);
                    elements[8].SetActive(true);
                }
                UpdateLoot();
            }

        }
        else
        {
            // Inside FixedUpdate, Time.deltaTime is the fixed step, so timer falls by elapsed game
            // seconds.
            timer -= Time.deltaTime;
        }

        if(elements[1].activeSelf)
        {
        elements[3].GetComponent<Text>().text = Math.Round(timer, 1).ToString();
        elements[4].GetComponent<Text>().text = score.ToString() + " pts.";
        }

        if(scaleUpBoss)
        {
            // Lerp closes a fraction of the gap to 1.6 each step, and growth stops once y passes
            // 1.5, so the final scale ends between 1.5 and 1.6.
            if(encParts[3].transform.localScale.y < 1.5f)
            {
             encParts[3].transform.localScale = Vector3.Lerp(encParts[3].transform.localScale, new Vector3(1.6f, 1.6f, 1.6f), Time.deltaTime * 5f);
            }
        }

        if(doEncFloating)
        {
            // A sine of amplitude 0.25 shifted down by 0.25, so y moves between encPos.y - 0.5 and
            // encPos.y with a period of about 3.14 s.
            encParts[3].transform.localPosition = new Vector3(encPos.x, encPos.y - 0.25f + (0.25f * Mathf.Sin(Time.time * 2)), encPos.z);  
        }

        if(whiteFade)
        {
            // Fades tutorialElements[6] toward opaque white at a rate of 6.5 per second. Once the
            // color equals white, ShowSubmittedScore runs instead, on this step and each later one
            // while whiteFade stays set.
            if(tutorialElements[6].GetComponent<Image>().color != new Color(1,1,1,1))
            {
                tutorialElements[6].GetComponent<Image>().color = Color.Lerp(tutorialElements[6].GetComponent<Image>().color, new Color(1,1,1,1), Time.deltaTime * 6.5f);
            }
         else
         {
             ShowSubmittedScore();
         }

        }

        // Recomputed every step, so changes to score or tempScore show without a separate call.
        displayScore = score + tempScore;
        elements[19].GetComponent<Text>().text = displayScore  + "pts.";
    }

   /// <summary>
   /// Called with the chosen container type. A match adds 80 points per remaining second, rounded:
   /// with timer 2.5 that is round(2.5 × 0.8 × 100) = 200. A mismatch subtracts 200, so score can
   /// go negative, and starts Failure. Either way the item is removed. On a match the next item
   /// loads at once; on a mismatch Failure loads it after its flash.
   /// </summary>
   public void Assess(int type)
    {
        // Stays hidden until UpdateLoot shows it again for the next item, so it is off during the
        // failure flash.
        elements[7].SetActive(false);
        bool failed = false;

        if(type == lootType)
        {
            score = score + Mathf.RoundToInt((timer * 0.8f) * 100);
            currentScore = currentScore + 1;
            containerSound.PlayOneShot(sounds[0], 0.7f);

        }
        else
        {
            score = score - 200;
            currentNegativeScore = currentNegativeScore + 1;
            failed = true;
            StartCoroutine(Failure());
            containerSound.PlayOneShot(sounds[1], 0.7f);

        }

        loot.RemoveAt(0);

        if(!failed)
        {
        UpdateLoot();
        }


    }
    /// <summary>
    /// Flashes elements[22] on and off with 0.06 s gaps, about 0.18 s in all, then loads the next
    /// item. The extra second on timer stops FixedUpdate from treating the countdown as expired
    /// during the flash, which would drop the following item unscored.
    /// </summary>
    IEnumerator Failure()
    {
        timer = timer + 1;
        elements[22].SetActive(true);

        yield return new WaitForSeconds(0.06f);
        elements[22].SetActive(false);
        yield return new WaitForSeconds(0.06f);
        elements[22].SetActive(true);
        yield return new WaitForSeconds(0.06f);
        elements[22].SetActive(false);
        
        UpdateLoot();
    }

    /// <summary>
    /// Opens a round. It swaps elements[0] for the round panel elements[1], clears the per-round
    /// tallies and records loot.Count. The 3.5 s timer is a lead-in; the first item is displayed
    /// when it expires.
    /// </summary>
    public void StartContainers()
    {
        elements[0].SetActive(false);
        elements[1].SetActive(true);
        currentScore = 0;
        currentNegativeScore = 0;
        currentLootCount = loot.Count;
        timer = 3.5f;

    }
    /// <summary>
    /// Loads loot[0] into the display and gives the player 3 s for it, or ends the round through
    /// EndLoot when the list is empty. Each name is matched with and without the (Clone) suffix
    /// Unity adds to instantiated objects. A name not listed keeps the lootType, sprite and label
    /// of the previous item.
    /// </summary>
    void UpdateLoot()
    {
        if(loot.Count > 0)
         {
        elements[5].SetActive(false);
        elements[7].SetActive(true);
        timer = 3f;
        Debug.Log(loot[0]);
        switch (loot[0])
        {
            case "LootCaixa(Clone)":
            case "LootCaixa":
            // Types are shared between items; for example, every can and plastic item is 2 and
            // both glass items are 1.
            lootType = 3;
            elements[2].GetComponent<Image>().sprite = images[0];
            elements[8].GetComponent<Text>().text = "Caja de cartón";
            break;
            case "LootCaixaClinex(Clone)":
            case "LootCaixaClinex":
            lootType = 3;
            elements[2].GetComponent<Image>().sprite = images[1];
            elements[8].GetComponent<Text>().text = "Caja de pañuelos";
            break;
            case "LootClinex(Clone)":
            case "LootClinex":
            lootType = 4;
            elements[2].GetComponent<Image>().sprite = images[2];
            elements[8].GetComponent<Text>().text = "Pañuelo usado";
            break;
            case "LootPlasticBottle(Clone)":
            case "LootPlasticBottle":
            lootType = 2;
            elements[2].GetComponent<Image>().sprite = images[3];
            elements[8].GetComponent<Text>().text = "Botella de plástico";
            break;
            case "LootPajita(Clone)":
            case "LootPajita":
            lootType = 5;
            elements[2].GetComponent<Image>().sprite = images[4];
            elements[8].GetComponent<Text>().text = "Cañita";
            break;
            case "CollectLejia(Clone)":
            case "CollectLejia":
            lootType = 2;
            elements[2].GetComponent<Image>().sprite = images[5];
            elements[8].GetComponent<Text>().text = "Botella de lejía";
            break;
            case "CollectBolsa(Clone)":
            case "CollectBolsa":
            lootType = 2;
            elements[2].GetComponent<Image>().sprite = images[6];
            elements[8].GetComponent<Text>().text = "Bolsa de plástico";
            break;
            case "CollectBrik(Clone)":
            case "CollectBrik":
            lootType = 2;
            elements[2].GetComponent<Image>().sprite = images[7];
            elements[8].GetComponent<Text>().text = "Tetra Brik";
            break;
            case "CollectBotella(Clone)":
            case "CollectBotella":
            lootType = 1;
            elements[2].GetComponent<Image>().sprite = images[8];
            elements[8].GetComponent<Text>().text = "Botella de cristal";
            break;
            case "CollectBolsaBasura(Clone)":
            case "CollectBolsaBasura":
            lootType = 5;
            elements[2].GetComponent<Image>().sprite = images[9];
            elements[8].GetComponent<Text>().text = "Bolsa de resíduos";
            break;
            case "CollectLata1(Clone)":
            case "CollectLata1":
            lootType = 2;
            elements[2].GetComponent<Image>().sprite = images[10];
            elements[8].GetComponent<Text>().text = "Lata";
            break;
            case "CollectLata2(Clone)":
            case "CollectLata2":
            lootType = 2;
            elements[2].GetComponent<Image>().sprite = images[11];
            elements[8].GetComponent<Text>().text = "Lata";
            break;
            case "CollectLata3(Clone)":
            case "CollectLata3":
            lootType = 2;
            elements[2].GetComponent<Image>().sprite = images[12];
            elements[8].GetComponent<Text>().text = "Lata";
            break;
            case "CollectManzana(Clone)":
            case "CollectManzana":
            lootType = 4;
            elements[2].GetComponent<Image>().sprite = images[13];
            elements[8].GetComponent<Text>().text = "Manzana";
            break;
            case "CollectPlatano(Clone)":
            case "CollectPlatano":
            lootType = 4;
            elements[2].GetComponent<Image>().sprite = images[14];
            elements[8].GetComponent<Text>().text = "Piel de plátano";
            break;
            case "CollectTarro(Clone)":
            case "CollectTarro":
            lootType = 1;
            elements[2].GetComponent<Image>().sprite = images[15];
            elements[8].GetComponent<Text>().text = "Tarro de vidrio";
            break;
            case "CollectPanal(Clone)":
            case "CollectPanal":
            lootType = 5;
            elements[2].GetComponent<Image>().sprite = images[16];
            elements[8].GetComponent<Text>().text = "Pañal usado";
            break;
            case "CollectShit(Clone)":
            case "CollectShit":
            lootType = 5;
            elements[2].GetComponent<Image>().sprite = images[17];
            elements[8].GetComponent<Text>().text = "Excrementos de perro";
            break;
        }
         }
         else
         {
             StartCoroutine(EndLoot());
         }
    }

    /// <summary>
    /// Maps a panel name to an index in tutorialElements and flips that panel's visibility. Names
    /// not listed, and BackToMenu, leave index at 0. The Encapuchado steps also drive the boss
    /// sequence: the first turns on the camera's cinematic mode, the second stops three particle
    /// emitters and schedules the figure, and the third starts its attack animation, which leads to
    /// the white fade.
    /// </summary>
    public void ToggleUI(string name)
    {
        int index = 0;

        switch(name)
        {
            case "BoxTutorial":
            index = 0;
            break;
            case "BottleTutorial":
            index = 1;
            break;
            case "ClinexTutorial":
            index = 2;
            break;
            case "PajitaTutorial":
            index = 3;
            break;
            case "EncapuchadoTutorial":

            Camera.main.gameObject.GetComponent<CameraScript>().cinematic = true;
            index = 4;
            break;

            case "Encapuchado2":
            tutorialElements[4].SetActive(false);
            for(int i = 0; i < 3; i++)
            {
                ParticleSystem.EmissionModule emission = encParts[i].GetComponent<ParticleSystem>().emission;
                emission.enabled = false;

            }
            encParts[6].SetActive(true);
            StartCoroutine(TurnOnEncapuchado());
            index = 5;
            break;
            case "Encapuchado3":
            tutorialElements[5].SetActive(false);
            StartCoroutine(EncapuchadoAnim());
            index = 6;
            break;
            case "BackToMenu":
            ReturnToMenu();
            break;
        }

        tutorialElements[index].SetActive(!tutorialElements[index].activeSelf);


        // Only the four item tutorials pause play. While one is open, elements[0] is hidden and
        // the player cannot move; closing it restores both.
        if(index < 4)
        {
        if(tutorialElements[index].activeSelf)
        {
        elements[0].SetActive(false);
        player.GetComponent<PlayerScript>().canMove = false;    
        }
        else
        {
        elements[0].SetActive(true);
        player.GetComponent<PlayerScript>().canMove = true;    
        }
        }

        // Indices 0 to 5 get a default button selected; panel 6, the fade image, is skipped.
        if(index < 6)
        {
        StartCoroutine(SelectButton(index));

        }
    }

     /// <summary>
     /// After 0.5 s, selects the last child of the panel's first child, if that child is active, so
     /// the EventSystem starts with that button selected.
     /// </summary>
     IEnumerator SelectButton(int x)
    {
        yield return new WaitForSeconds(0.5f);

        if(tutorialElements[x].transform.GetChild(0).transform.GetChild(tutorialElements[x].transform.GetChild(0).childCount - 1).gameObject.activeSelf)
        {
        tutorialElements[x].transform.GetChild(0).transform.GetChild(tutorialElements[x].transform.GetChild(0).childCount - 1).GetComponent<Button>().Select();
        }
    }


    /// <summary>
    /// After 0.8 s, shows encParts[3] and records its local position as the base of the floating
    /// motion. It then starts the floating and growth handled in FixedUpdate and shows encParts[4]
    /// and [5].
    /// </summary>
    IEnumerator TurnOnEncapuchado()
    {
      
        yield return new WaitForSeconds(0.8f);
        encParts[3].SetActive(true);
        encPos = encParts[3].transform.localPosition;
        doEncFloating = true;
        scaleUpBoss = true;
        encParts[4].SetActive(true);
        encParts[5].SetActive(true);



    }

    /// <summary>
    /// Stops the floating so the figure holds its last position, and sets the fistAnim animator
    /// parameter. After 1.2 s it starts the white fade handled in FixedUpdate.
    /// </summary>
    IEnumerator EncapuchadoAnim()
    {
        doEncFloating = false;
        encParts[3].GetComponent<Animator>().SetBool("fistAnim", true);
        yield return new WaitForSeconds(1.2f);
        whiteFade = true;
    }


    /// <summary>
    /// Hides the item display, shows a summary in elements[6] for 3 s, then closes the round panel
    /// and lets the player move again. The cases are: all correct; some correct and none wrong;
    /// some correct and some wrong; none correct but some wrong; and none answered because every
    /// item timed out. Example: 5 items with 3 correct, 1 wrong and 1 timed out gives the third
    /// case. An empty list at StartContainers gives a reminder to collect items.
    /// </summary>
    IEnumerator EndLoot()
    {
        elements[5].SetActive(false);
        elements[7].SetActive(false);
        elements[2].SetActive(false);
        elements[8].SetActive(false);
        elements[6].SetActive(true);

        if(currentLootCount > 0)
        {

        if(currentScore == currentLootCount)
        {
        elements[6].GetComponent<Text>().text = "¡Excelente!\nAcertaste todos los contenedores";
        }
        else if(currentScore < currentLootCount && currentScore > 0 && currentNegativeScore == 0)
        {
        elements[6].GetComponent<Text>().text = "¡Bien hecho!\nAcertaste " + currentScore + " de los " + currentLootCount + " residuos.";
        }
        else if(currentScore < currentLootCount && currentScore > 0 && currentNegativeScore > 0)
        {
        elements[6].GetComponent<Text>().text = "¡Uy!\nAcertaste " + currentScore + ", pero fallaste " + currentNegativeScore + ".";
        }
        else if(currentScore == 0 && currentNegativeScore > 0)
        {
        elements[6].GetComponent<Text>().text = "¡Hay que mejorar!\nFallaste " + currentNegativeScore + ".";
        }
        else if(currentScore == 0 && currentNegativeScore == 0)
        {
        elements[6].GetComponent<Text>().text = "¡Hay que ser más rápido!"; 
        }

        }
        else
        {
        elements[6].GetComponent<Text>().text = "¡Oye, que hay que reciclar! Acuérdate de recojer los residuos."; 

        }

        yield return new WaitForSeconds(3);
        elements[1].SetActive(false);
        elements[0].SetActive(true);
        elements[5].SetActive(true);
        elements[6].SetActive(false);
        player.GetComponent<PlayerScript>().canMove = true;

    }


    /// <summary>
    /// Runs only when both codes are stored and the event code equals the hard-coded string. It
    /// fetches the participant's event and sets inEvent when the event is enabled and the local
    /// current time lies between begins and ends, inclusive. A 404 clears inEvent; any other
    /// non-200 status leaves it unchanged.
    /// </summary>
    void CheckIfEvent()
    {
        if(PlayerPrefs.HasKey("EventCode") && PlayerPrefs.HasKey("ParticipantCode"))
        {
            string eCode = PlayerPrefs.GetString("EventCode");
            if(eCode == "5J2019DiaInternacionalMedioAmbiente")
            {
            string pCode = PlayerPrefs.GetString("ParticipantCode");

            var clientGame = new RestClient(apiUrl + "/Game-Events/getFromParticipant/"+pCode);
            var requestGame  = new RestRequest(Method.GET);
            requestGame.AddHeader("Authorization", "Bearer YOUR_API_TOKEN");
            // Execute is synchronous, so the calling frame waits for the response.
            IRestResponse<GameEvent> responseGame = clientGame.Execute<GameEvent>(requestGame);
            
            if(responseGame.StatusCode == System.Net.HttpStatusCode.OK)
            {
                var gameEvent = responseGame.Data;
                Debug.Log(gameEvent);
                Debug.Log(responseGame.Content);
                if(gameEvent.enabled == true && gameEvent.begins <= System.DateTime.Now && gameEvent.ends >= System.DateTime.Now)
                {
                inEvent = true;
                }
                else
                {
                inEvent = false;
                }
            }
            else if(responseGame.StatusCode == System.Net.HttpStatusCode.NotFound)
            {
            inEvent = false;
            }



            }

        }
        
    }

    /// <summary>
    /// In scene "2" during an active event, opens the panel that shows the score to submit;
    /// otherwise opens the plain exit confirmation.
    /// </summary>
    public void ExitMenu()
    {
        elements[0].SetActive(false);
        if(SceneManager.GetActiveScene().name == "2" && inEvent)
        {
        elements[9].SetActive(true);
        elements[10].GetComponent<Text>().text = "Puntuación: " + score;
        }
        else
        {
        elements[11].SetActive(true);
        }
    }

    /// <summary>
    /// Type 0 closes the plain exit panel and 1 closes the score panel; both then show elements[0]
    /// again.
    /// </summary>
    public void CancelExit(int type)
    {
       if(type == 0)
        {
        elements[11].SetActive(false);
        }
        else if(type == 1)
        {
            elements[9].SetActive(false);
        }
        elements[0].SetActive(true);
         
    }
    /// <summary>
    /// Shows elements[12] before loading build index 0.
    /// </summary>
    public void ReturnToMenu()
    {
        elements[12].SetActive(true);
        SceneManager.LoadScene(0);

    }

    /// <summary>
    /// Button entry point that forwards to SendScore unchanged.
    /// </summary>
    public void SendScoreAnd(int goToMenu)
    {
            SendScore(goToMenu);
    }

    /// <summary>
    /// PUTs the round score to the participant's score endpoint, sending 0 in place of a
    /// non-positive score: a score of -400 sends scoreToAdd 0. On 200, goToMenu 1 returns to the
    /// menu and 0 shows the submitted score; other values do nothing more. Any other status makes
    /// it call itself again, up to three retries for the instance, after which a failure is silent.
    /// </summary>
    public void SendScore(int goToMenu)
    {
        string gameCode = PlayerPrefs.GetString("EventCode");
        string participantCode = PlayerPrefs.GetString("ParticipantCode");

        var client = new RestClient(apiUrl + "/Game-Events/"+ gameCode +"/participants/"+ participantCode +"/score");
        var request = new RestRequest(Method.PUT);

        

        if(score > 0)
        {
         AddScore aScore = new AddScore() {scoreToAdd = score};
        request.AddJsonBody(aScore);
        
        }
        else
        {
        AddScore aScore = new AddScore() {scoreToAdd = 0};
        request.AddJsonBody(aScore);
        }

        request.AddHeader("Authorization", "Bearer YOUR_API_TOKEN");

        if(client.Execute(request).StatusCode == System.Net.HttpStatusCode.OK)
        {
            if(goToMenu == 1)
            {
            ReturnToMenu();
            }
            else if (goToMenu == 0)
            {
            ShowSubmittedScore();
            }
        }
        else if(sendScoreAttempts < 3)
        {
            sendScoreAttempts++;
            SendScore(goToMenu);
        }



    }

    /// <summary>
    /// Replaces elements[0] with the result screen. During the event in scene "2" it also fetches
    /// and shows the participant's average; otherwise it shows only the local score.
    /// </summary>
    void ShowSubmittedScore()
    {
        elements[0].SetActive(false);
        elements[13].SetActive(true);
        if(inEvent && SceneManager.GetActiveScene().name == "2")
        {
        elements[16].SetActive(true);
        elements[17].GetComponent<Text>().text = score + "pts.";
        GetGlobalScore();
        
        }
        else
        {
        elements[14].SetActive(true);
        elements[15].GetComponent<Text>().text = score + "pts.";
        }

    }

    /// <summary>
    /// Fetches the participant and shows score divided by attempts with integer division: 1250 over
    /// 3 attempts shows 416pts. It shows 0pts. when the local score is not positive or there are no
    /// attempts, which also rules out dividing by zero. A failed request is retried up to three
    /// times for the instance, after which Error is shown.
    /// </summary>
    void GetGlobalScore()
    {
         string gameCode = PlayerPrefs.GetString("EventCode");
        string participantCode = PlayerPrefs.GetString("ParticipantCode");
        var client = new RestClient(apiUrl + "/Game-Events/"+ gameCode +"/Participants/"+ participantCode);
        var request = new RestRequest(Method.GET);

        request.AddHeader("Authorization", "Bearer YOUR_API_TOKEN");
        IRestResponse<Participant> response = client.Execute<Participant>(request);
        if(response.StatusCode == System.Net.HttpStatusCode.OK)
        {
                    Debug.Log(response.Data);
                     Debug.Log(response.Content);
                     if(score > 0 && response.Data.attempts > 0)
                     {
                     elements[18].GetComponent<Text>().text = (response.Data.score / response.Data.attempts) + "pts.";
                     }
                     else
                     {
                     elements[18].GetComponent<Text>().text = "0pts.";
                     }

        }
        else
        {
            if(getScoreAttempts < 3)
            {
                getScoreAttempts++;
            GetGlobalScore();
            }
            else
            {
                elements[18].GetComponent<Text>().text = "Error";
            }


        }

    }

    /// <summary>
    /// In scene "2", swaps the result screen for a thank-you panel; any other scene moves on
    /// through MenuOrNextScreen.
    /// </summary>
    public void GraciasMessage()
    {
        if(SceneManager.GetActiveScene().name == "2")
        {
        elements[23].SetActive(true);    
        elements[13].SetActive(false);        
        }
        else
        {
        MenuOrNextScreen();
        }
    }

    /// <summary>
    /// From scene "1", a player with the hard-coded event code goes on to scene "2"; every other
    /// case returns to the menu scene.
    /// </summary>
    public void MenuOrNextScreen()
    {
        if(SceneManager.GetActiveScene().name == "1")
        {
            if(PlayerPrefs.HasKey("EventCode"))
            {
                if(PlayerPrefs.GetString("EventCode") == "5J2019DiaInternacionalMedioAmbiente")
                {
                    elements[12].SetActive(true);
                    SceneManager.LoadScene("2");
                }
                else
                {
                ReturnToMenu();   
                }
            }
            else
            {
            ReturnToMenu();
            }
        }
        else
        {
        ReturnToMenu();
        }

    }
}
