/*
 * Drives the main menu: panels live in the menus array and are shown or hidden by index, and a
 * participant code is checked by a GET to the event service, which returns a GameEvent.
 * SendUserCode checks a typed code and stores ParticipantCode and EventCode in PlayerPrefs.
 * CheckForCode, TryLoadEventLevel and FixedUpdate read those keys later, so a code must be sent
 * successfully before the event level can load. Refusals open the error panel, and the raw status
 * goes to errDisplay.
 */
using System;
using System.Net;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using RestSharp;

public class MenuScript : MonoBehaviour
{
    /// <summary>
    /// Indexed by the list below, but the code also uses 10 (which holds a Button), 11 and 12, so
    /// the array needs at least 13 entries or FixedUpdate throws.
    /// </summary>
    public GameObject[] menus;
    //0-Main
    //1-Credits
    //2-Options
    //3-Audio
    //4-InEvent
    //5-Loading
    //6-EventPanel
    //7-UsernameField
    //8-ErrorPanel
    //9-ErrorText

    public Text errDisplay;
    // Base address of the event service.
    public string apiUrl = "https://game-api.example";


    /// <summary>
    /// Polls keys each physics step: F1 wipes all saved prefs, and F2 sends the score PUT to the
    /// event service.
    /// </summary>
    void FixedUpdate()
    {
        if (Input.GetKeyDown(KeyCode.F1))
        {
            this.FlushAllPrefs();
        }
        if (Input.GetKeyDown(KeyCode.F2)) 
        {
            this.DoTestPut(false);
        }
        
        // While the in-event panel is open, menus[12] is hidden, and menus[11] is hidden and the
        // menus[10] button enabled once the stored event code equals the fixed id; with the panel
        // closed, menus[12] is shown again.
        if (menus[4].activeSelf) 
        {
            if (menus[11].activeSelf && PlayerPrefs.HasKey("EventCode") && PlayerPrefs.GetString("EventCode") == "5J2019DiaInternacionalMedioAmbiente") 
            {
                menus[11].SetActive(false);
                menus[10].GetComponent<Button>().interactable = true;
            }
            if (menus[12].activeSelf) 
            {
                menus[12].SetActive(false);
            }
        } else if (!menus[12].gameObject.activeSelf) 
        {
            menus[12].gameObject.SetActive(true);
        }
    }

    /// <summary>
    /// Flips one panel by index; an index outside menus throws IndexOutOfRangeException.
    /// </summary>
    public void ToggleMenu(int x)
    {
        menus[x].SetActive(!menus[x].activeSelf);
    }

    public void OpenLink(int x)
    {
        // Indexes 0 to 3 each pick a page, with 0 and 3 opening the same one; any other value
        // opens nothing.
        switch (x)
        {
            case 0:
                Application.OpenURL("http://www.game-studio.example/game");
                break;
            case 1:
                Application.OpenURL("https://m.facebook.com/examplegame/?locale2=es_ES");
                break;
            case 2:
                Application.OpenURL("https://www.instagram.com/examplegame/");
                break;
            case 3:
                Application.OpenURL("http://www.game-studio.example/game");
                break;
        }
    }

    public void QuitGame()
    {
        Application.Quit();
    }

    /// <summary>
    /// Does nothing unless SendUserCode has stored both keys and the event code matches the fixed
    /// id. It then asks the service again, so an event that was disabled or has expired since the
    /// code was entered is still refused.
    /// </summary>
    public void TryLoadEventLevel (string s) 
    {
        if (PlayerPrefs.HasKey("EventCode") && PlayerPrefs.HasKey("ParticipantCode") && PlayerPrefs.GetString("EventCode") == "5J2019DiaInternacionalMedioAmbiente") 
        {
            string participantId = PlayerPrefs.GetString("ParticipantCode");
            var client = new RestClient(apiUrl + "/Game-Events/getFromParticipant/" + participantId);
            var request = new RestRequest(Method.GET);
            request.AddHeader("Authorization", "Bearer YOUR_API_TOKEN");
            IRestResponse<GameEvent> response = client.Execute<GameEvent>(request);
            if (response.StatusCode == System.Net.HttpStatusCode.OK) { //200
                GameEvent gameEvent = response.Data;
                Debug.Log(gameEvent);
                Debug.Log(response.Content);
                // Both bounds are inclusive and compared with local time: with begins 9:00, ends
                // 14:00 and now 15:00, the enabled and begins tests pass, the ends test fails, and
                // the "ended" branch runs. A disabled event is reported as unavailable whatever
                // its dates.
                if (gameEvent.enabled && gameEvent.begins <= DateTime.Now && gameEvent.ends >= DateTime.Now) 
                {
                    LoadLevel("2");
                } else if (!gameEvent.enabled) 
                {
                    this.menus[8].SetActive(true);
                    this.menus[9].GetComponent<Text>().text = "El evento no se encuentra disponible";
                } else if (gameEvent.begins > DateTime.Now) 
                {
                    this.menus[8].SetActive(true);
                    this.menus[9].GetComponent<Text>().text = "El evento aún no ha empezado";
                } else if (gameEvent.ends < DateTime.Now) 
                {
                    this.menus[8].SetActive(true);
                    this.menus[9].GetComponent<Text>().text = "El evento ha acabado";
                }
            } else if (response.StatusCode == System.Net.HttpStatusCode.NotFound) 
            { //404
                this.menus[8].SetActive(true);
                this.menus[9].GetComponent<Text>().text = "Este código no es válido";
            }

            // Always written, even for statuses other than 200 and 404, which open no error panel;
            // for those responses this is the only on-screen result.
            errDisplay.text = "GET Status: " + response.StatusCode + "----Exception: " + response.ErrorException;
        }
    }

    /// <summary>
    /// Shows the loading panel first, then loads the scene named s; the event level is loaded as
    /// "2".
    /// </summary>
    public void LoadLevel(string s) {
        //Show loading text
        this.menus[5].SetActive(true);
        //Load Main Game scene
        SceneManager.LoadScene(s);
    }

    /// <summary>
    /// A stored participant code skips code entry and switches to the in-event panel; otherwise the
    /// code-entry panel opens while the main menu stays active.
    /// </summary>
    public void CheckForCode() 
    {
        if (PlayerPrefs.HasKey("ParticipantCode")) 
        {
            this.menus[4].SetActive(true);
            this.menus[0].SetActive(false);
        } else 
        {
            this.menus[6].SetActive(true);
        }
    }

    /// <summary>
    /// Clears every PlayerPrefs key, including ParticipantCode and EventCode, so the next
    /// CheckForCode asks for a code again.
    /// </summary>
    public void FlushAllPrefs() 
    {
        PlayerPrefs.DeleteAll();
        Debug.Log("Keys deleted");
    }

    public void SendUserCode() 
    {
        // The code is read from the Text component of menus[7] and appended to the URL path as
        // typed.
        string participantId = this.menus[7].GetComponent<Text>().text;
        var client = new RestClient(apiUrl + "/Game-Events/getFromParticipant/" + participantId);
        var request = new RestRequest(Method.GET);
        request.AddHeader("Authorization", "Bearer YOUR_API_TOKEN");
        IRestResponse<GameEvent> response = client.Execute<GameEvent>(request);
        if (response.StatusCode == System.Net.HttpStatusCode.OK) { //200
            GameEvent gameEvent = response.Data;
            Debug.Log(gameEvent);
            Debug.Log(response.Content);
            if (gameEvent.enabled && gameEvent.begins <= DateTime.Now && gameEvent.ends >= DateTime.Now) 
            {
                // Saved only for an open event; these are the keys that CheckForCode,
                // TryLoadEventLevel and FixedUpdate read.
                PlayerPrefs.SetString("ParticipantCode", this.menus[7].GetComponent<Text>().text);
                PlayerPrefs.SetString("EventCode", gameEvent.id);
                this.menus[4].SetActive(true);
                this.menus[6].SetActive(false);
                this.menus[0].SetActive(false);
            } else if (!gameEvent.enabled) 
            {
                this.menus[8].SetActive(true);
                this.menus[9].GetComponent<Text>().text = "El evento no se encuentra disponible";
            } else if (gameEvent.begins > DateTime.Now) 
            {
                this.menus[8].SetActive(true);
                this.menus[9].GetComponent<Text>().text = "El evento aún no ha empezado";
            } else if (gameEvent.ends < DateTime.Now) 
            {
                this.menus[8].SetActive(true);
                this.menus[9].GetComponent<Text>().text = "El evento ha acabado";
            }
        } else if (response.StatusCode == System.Net.HttpStatusCode.NotFound) 
        { //404
            this.menus[8].SetActive(true);
            this.menus[9].GetComponent<Text>().text = "Este código no es válido";
        }

        errDisplay.text = "GET Status: " + response.StatusCode + "----Exception: " + response.ErrorException;
    }

    public void DoTestGet(bool useTestUrl)
    {
        //Hardcoded
        string participantId = "Participant01";
        // When useTestUrl is true, a public test endpoint is used instead of the event service;
        // otherwise the fixed participant is queried.
        var client = useTestUrl ? new RestClient("https://reqres.in/api/users/2") : new RestClient(apiUrl + "/Game-Events/getFromParticipant/" + participantId);
        var request = new RestRequest(Method.GET);
        request.AddHeader("Authorization", "Bearer YOUR_API_TOKEN");
        IRestResponse<GameEvent> response = client.Execute<GameEvent>(request);
        if (response.StatusCode == System.Net.HttpStatusCode.OK) {
            GameEvent gameEvent = response.Data;
            Debug.Log(gameEvent);
            Debug.Log(response.Content);
            if (gameEvent.enabled && gameEvent.begins <= DateTime.Now && gameEvent.ends >= DateTime.Now) 
            {
                // Stores the same keys as SendUserCode but switches no panels.
                PlayerPrefs.SetString("ParticipantCode", "Participant01");
                PlayerPrefs.SetString("EventCode", gameEvent.id);
            } else if (!gameEvent.enabled) 
            {
                this.menus[8].SetActive(true);
                this.menus[9].GetComponent<Text>().text = "El evento no se encuentra disponible";
            } else if (gameEvent.begins > DateTime.Now) 
            {
                this.menus[8].SetActive(true);
                this.menus[9].GetComponent<Text>().text = "El evento aún no ha empezado";
            } else if (gameEvent.ends < DateTime.Now) 
            {
                this.menus[8].SetActive(true);
                this.menus[9].GetComponent<Text>().text = "El evento ha acabado";
            }
        } else if (response.StatusCode == System.Net.HttpStatusCode.NotFound) 
        { //404
            this.menus[8].SetActive(true);
            this.menus[9].GetComponent<Text>().text = "Este código no es válido";
        }

        errDisplay.text = "GET Status: " + response.StatusCode + "----Exception: " + response.ErrorException;
    }

    public void DoTestPut(bool useTestUrl)
    {
        //Hardcode
        string eventId = "5J2019DiaInternacionalMedioAmbiente";
        string participantId = "Participant01";
        var client = useTestUrl ? new RestClient("https://reqres.in/api/users/2") : new RestClient(apiUrl + "/Game-Events/" + eventId + "/participants/" + participantId + "/score");
        var request = new RestRequest(Method.PUT);
        // Only scoreToAdd is set; the event and participant travel in the URL path, leaving the
        // other AddScore fields null in the body.
        request.AddJsonBody(new AddScore {scoreToAdd = 3});
        request.AddHeader("Authorization", "Bearer YOUR_API_TOKEN");
        // Untyped Execute: the reply body is only logged, not deserialized.
        IRestResponse response = client.Execute(request);
        if (response.StatusCode == System.Net.HttpStatusCode.OK) {
            Debug.Log(response.Content);
        } else {
            Debug.Log("Couldn't do PUT call");
        }

        errDisplay.text = "PUT Status: " + response.StatusCode + "----Exception: " + response.ErrorException;
    }

    /// <summary>
    /// Target of RestSharp's JSON deserialization, so property names must match the response
    /// fields; begins and ends are compared with DateTime.Now.
    /// </summary>
    public class GameEvent 
    {
		public DateTime begins { get; set; }
		public DateTime ends { get; set; }
		public bool enabled { get; set; }
		public string id { get; set; }
		public string name { get; set; }
	}

	public class AddScore 
    {
		public string gameEventId { get; set; }
		public string participantId { get; set; }
		public int scoreToAdd { get; set; }
	}

    public class Participant 
    {
		public string id { get; set; }
		public string name { get; set; }
		public int score { get; set; }
		public int attempts { get; set; }
	}
}
