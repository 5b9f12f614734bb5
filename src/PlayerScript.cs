/*
 * Player controller for a platformer kept on the z = 0 plane, built on a CharacterController and
 * driven by keyboard keys or on-screen mobile buttons. Start attaches ButtonPressed to the
 * canvas's EventTriggers; the flags it sets are read in Update, which runs, jumps, double jumps,
 * dashes, attacks and moves the player each frame, then clears the one-shot flags. FixedUpdate
 * handles gravity, landing resets, animation flags and damage blinking. When hp reaches zero it
 * respawns the player at the last checkpoint and restores the enemies and loot recorded since
 * then. OnTriggerEnter chooses what to do by the touched collider's layer number.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.EventSystems;

public class PlayerScript : MonoBehaviour
{
    //Componets
    public ParticleSystem dashPart;
    public ParticleSystem dashEffR;
    public ParticleSystem dashEffL;
    public ParticleSystem jumpPart;
    public GameObject attackObj;
    public GameObject lootPart;
    public GameObject checkPart;
    /// <summary>
    /// Layers tested by the upward ceiling raycast in FixedUpdate.
    /// </summary>
    public LayerMask lmask;
    public Texture[] buttons;
    Vector2 touchPos;
    Vector2 touchPos2;
    Vector2 mousePos;

    //CharacterController stuff
    Vector3 moveDir;
    CharacterController ctrl;
    /// <summary>
    /// Base horizontal speed. Update divides it by 5 and Move scales by 0.8, so running moves 0.16
    /// units per frame and a dash (speed * 4) moves 0.64.
    /// </summary>
    float speed = 1f;
    float currentSpeed;
    float jumpSpeed;
    /// <summary>
    /// Double-jump charge: set to 1 on every grounded step and spent to 0 by the air jump.
    /// </summary>
    int jumpCount;
    /// <summary>
    /// Airtime that must pass after leaving the ground before a double jump is allowed. It is reset
    /// to 0.25 on every grounded step.
    /// </summary>
    float doubleJumpCD = 0.3f;
    /// <summary>
    /// Dash state: 0 ready, 1 dashing, 2 dash used. Only landing returns it to 0, so the player
    /// gets one dash per airtime.
    /// </summary>
    int dashed;
    bool facing = true;

    //Attacking
    float attackCD;
    /// <summary>
    /// Attack cooldown. The Attack animation flag stays on for the first 0.1 s of it.
    /// </summary>
    float attackCDvalue = 0.5f;

    //Model stuff
    public GameObject model;
    public SkinnedMeshRenderer[] rendModel;
    Animator anim;

    //Stats and inventory
    [HideInInspector] public bool canMove = true;
    /// <summary>
    /// hp also indexes CanvasScript.canvas.hearts when a heart is hidden, so the start value of 3
    /// matches three hearts.
    /// </summary>
    [SerializeField] int hp = 3;
    public List<string> lootList = new List<string>(); //All loot in non-respawneable containers
    List<string> tempLootList = new List<string>(); //All loot in respawneable containers
    /// <summary>
    /// Enemies on layer 11 are added when they hurt the player. On death, each is moved back to its
    /// EnemyScript.iniPos and reactivated.
    /// </summary>
    [HideInInspector] public List<GameObject> deadEnemies = new List<GameObject>(); //List of dead enemies
    [HideInInspector] public List<GameObject> pickedLoot = new List<GameObject>(); //List of picked loot
    /// <summary>
    /// Invulnerability timer, set to 2 on a hit. While it is above -0.1 the model blinks and no
    /// further damage is taken once it passes 0.
    /// </summary>
    float hpCD;
    CanvasScript canvas;
    /// <summary>
    /// Respawn point. It stays null until the first checkpoint, and until then iniPos is used
    /// instead.
    /// </summary>
    GameObject lastCheckpoint;
    Vector3 iniPos;

    //Mobile UI buttons
    float uiAxis;
    bool uiJump;
    bool uiAtt;
    bool uiDash;
    bool leftPressed, rightPressed;

    //Sounds
    public AudioClip[] sounds;
    AudioSource source;

    void Start()
    {
        ctrl = GetComponent<CharacterController>();
        iniPos = transform.position;

        // Needs an object named "Canvas" with a CanvasScript. The player registers itself on it.
        canvas = GameObject.Find("Canvas").GetComponent<CanvasScript>();
        canvas.player = gameObject;
        anim = model.transform.GetChild(0).GetComponent<Animator>();
        source = GetComponent<AudioSource>();

        // triggersList must hold at least five EventTriggers in this order: left, right, jump,
        // attack, dash. The ids passed to ButtonPressed are 0/1 for press, 5/6 for release, 7/8
        // for exit and 9/10 for enter on left and right, and 2, 3 and 4 for pressing jump, attack
        // and dash.
        EventTrigger.Entry e0 = new EventTrigger.Entry();
        e0.eventID = EventTriggerType.PointerDown;
        e0.callback.AddListener((data) => { ButtonPressed(0); });
        canvas.triggersList[0].triggers.Add(e0); //Left pointer down

        EventTrigger.Entry e0_1 = new EventTrigger.Entry();
        e0_1.eventID = EventTriggerType.PointerUp;
        e0_1.callback.AddListener((data) => { ButtonPressed(5); });
        canvas.triggersList[0].triggers.Add(e0_1); //Left pointer up

        EventTrigger.Entry e0_2 = new EventTrigger.Entry();
        e0_2.eventID = EventTriggerType.PointerExit;
        e0_2.callback.AddListener((data) => { ButtonPressed(7); });
        canvas.triggersList[0].triggers.Add(e0_2); //Left pointer exit

        EventTrigger.Entry e0_3 = new EventTrigger.Entry();
        e0_3.eventID = EventTriggerType.PointerEnter;
        e0_3.callback.AddListener((data) => { ButtonPressed(9); });
        canvas.triggersList[0].triggers.Add(e0_3); //Left pointer enter

        EventTrigger.Entry e1 = new EventTrigger.Entry();
        e1.eventID = EventTriggerType.PointerDown;
        e1.callback.AddListener((data) => { ButtonPressed(1); });
        canvas.triggersList[1].triggers.Add(e1); //Right pointer down

        EventTrigger.Entry e1_1 = new EventTrigger.Entry();
        e1_1.eventID = EventTriggerType.PointerUp;
        e1_1.callback.AddListener((data) => { ButtonPressed(6); });
        canvas.triggersList[1].triggers.Add(e1_1); //Right pointer up

        EventTrigger.Entry e1_2 = new EventTrigger.Entry();
        e1_2.eventID = EventTriggerType.PointerExit;
        e1_2.callback.AddListener((data) => { ButtonPressed(8); });
        canvas.triggersList[1].triggers.Add(e1_2); //Right pointer exit

        EventTrigger.Entry e1_3 = new EventTrigger.Entry();
        e1_3.eventID = EventTriggerType.PointerEnter;
        e1_3.callback.AddListener((data) => { ButtonPressed(10); });
        canvas.triggersList[1].triggers.Add(e1_3); //Right pointer enter

        EventTrigger.Entry e2 = new EventTrigger.Entry();
        e2.eventID = EventTriggerType.PointerDown;
        e2.callback.AddListener((data) => { ButtonPressed(2); });
        canvas.triggersList[2].triggers.Add(e2); //Jump press

        EventTrigger.Entry e3 = new EventTrigger.Entry();
        e3.eventID = EventTriggerType.PointerDown;
        e3.callback.AddListener((data) => { ButtonPressed(3); });
        canvas.triggersList[3].triggers.Add(e3); //Attack press

        EventTrigger.Entry e4 = new EventTrigger.Entry();
        e4.eventID = EventTriggerType.PointerDown;
        e4.callback.AddListener((data) => { ButtonPressed(4); });
        canvas.triggersList[4].triggers.Add(e4); //Dash press
    }

    /// <summary>
    /// Turns button ids into input flags. A release on either arrow clears both of them. Entering
    /// one arrow while the other is still held moves the press over to it, so a thumb dragged from
    /// one arrow to the other keeps steering.
    /// </summary>
    public void ButtonPressed(int b) //Mobile buttons
    {
        switch (b)
        {
            case 0: //Left
                leftPressed = true;
                Debug.Log("Pressed left");
                uiAxis = -1;
                break;
            case 1: //Right
                rightPressed = true;
                Debug.Log("Pressed right");
                uiAxis = 1;
                break;
            case 2: //Jump
                uiJump = true;
                break;
            case 3: //Attack
                uiAtt = true;
                break;
            case 4: //Dash
                uiDash = true;
                break;
            case 5: //Left release
                leftPressed = false;
                rightPressed = false;
                Debug.Log("Released left");
                break;
            case 6: //Right release
                leftPressed = false;
                rightPressed = false;
                Debug.Log("Released right");
                break;
            case 7: //Left out
                // Leaving an arrow clears its flag only after 0.1 s, so case 9 or 10 can still see
                // the other arrow held when the pointer enters it.
                StartCoroutine(ResetButtonPressDelayed(false));
                Debug.Log("Left left");
                break;
            case 8: //Right out
                StartCoroutine(ResetButtonPressDelayed(true));
                Debug.Log("Left right");
                break;
            case 9: //Left in
                if (rightPressed)
                {
                    leftPressed = true;
                    Debug.Log("Entered left");
                    uiAxis = -1;
                }
                break;
            case 10: //Right in
                if (leftPressed)
                {
                    rightPressed = true;
                    Debug.Log("Entered right");
                    uiAxis = 1;
                }
                break;
        }
    }

    /// <summary>
    /// dir false resets the left flag, true resets the right flag.
    /// </summary>
    private IEnumerator ResetButtonPressDelayed(bool dir)
    {
        yield return new WaitForSeconds(0.1f);
        if (!dir)
        {
            leftPressed = false;
            Debug.Log("Reset left");
        }
        else
        {
            rightPressed = false;
            Debug.Log("Reset right");
        }
    }

    void Update()
    {
        // With both arrows released the axis goes back to 0, so the stop branch below can set the
        // speed to 0.
        if (!leftPressed && !rightPressed)
        {
            uiAxis = 0;
        }
        if (canMove)
        {
            //Horizontal input until dash
            if (Input.GetAxisRaw("Horizontal") > 0 || uiAxis > 0)
            {
                // While dashing (dashed == 1), steering input is ignored and the dash speed and
                // facing are kept.
                if (dashed != 1)
                {
                    currentSpeed = speed;
                    facing = true;
                }
            }
            else if (Input.GetAxisRaw("Horizontal") < 0 || uiAxis < 0)
            {
                if (dashed != 1)
                {
                    currentSpeed = -speed;
                    facing = false;
                }
            }
            else if (dashed != 1) //Stopped
            {
                currentSpeed = 0;
            }

            //Vertical input until dash
            if (Input.GetAxisRaw("Vertical") > 0 || uiJump)
            {
                // A ground jump sets an upward speed of 0.5. FixedUpdate removes 1.5 per second
                // while airborne, so the rise lasts about 0.33 s.
                if (ctrl.isGrounded)
                {
                    jumpSpeed = 0.5f;
                    anim.SetBool("Jump", true);
                    source.PlayOneShot(sounds[0], 0.7f);
                }
                else
                {
                    // The air jump needs the charge, the airtime timer to have run out, and no
                    // dash in progress. Because the vertical axis is read as held, keeping it
                    // pressed triggers the air jump as soon as the timer allows.
                    if (jumpCount > 0 && doubleJumpCD <= 0 && dashed != 1)
                    {
                        jumpCount = 0;
                        jumpSpeed = 0.5f;
                        anim.SetBool("Jump", true);
                        source.PlayOneShot(sounds[0], 0.7f);
                        StartCoroutine(DJparts());
                    }                    
                }
            }            

            //Dash
            if (Input.GetKeyDown("space") || uiDash)
            {
                // Dashing is allowed only from state 0. On the ground, a small lift of 0.05 moves
                // the player 0.04 up in this frame's Move. While grounded, FixedUpdate would put
                // dashed back to 0.
                if (dashed == 0)
                {
                    if (ctrl.isGrounded)
                    {
                        jumpSpeed = 0.05f;
                    }
                    var dash = dashPart.emission;
                    if (facing)
                    {
                        currentSpeed = speed * 4;
                        var dashR = dashEffR.emission;
                        dashR.enabled = true;
                    }
                    else
                    {
                        currentSpeed = -speed * 4;
                        var dashL = dashEffL.emission;
                        dashL.enabled = true;
                    }
                    dashed = 1;
                    dash.enabled = true;
                    source.PlayOneShot(sounds[1], 0.7f);
                    // Invoke finds EndDash by its name string, so renaming the method stops dashes
                    // from ending.
                    Invoke("EndDash", 0.15f);
                }
            }

            //Attack
            if (Input.GetKeyDown("z") || uiAtt)
            {
                if (attackCD <= 0)
                {
                    // Attacks are blocked during a dash but allowed after it.
                    if (dashed != 1)
                    {
                        attackCD = attackCDvalue;
                        // The hitbox spawns 0.5 above the player's pivot and points along +x or -x
                        // according to facing.
                        GameObject att = Instantiate(attackObj, transform.position + new Vector3(0, 0.5f, 0), transform.rotation);
                        if (facing)
                        {
                            att.transform.forward = new Vector3(1, 0, 0);
                        }
                        else
                        {
                            att.transform.forward = new Vector3(-1, 0, 0);
                        }
                        source.PlayOneShot(sounds[1], 0.7f);
                        // Reuses the jump particle burst as the attack effect.
                        StartCoroutine(DJparts());
                    }
                }
            }

            //Move
            moveDir.Set(currentSpeed/5, jumpSpeed, 0);
            ctrl.Move(moveDir*0.8f);
        }
        else //All inputs set to 0
        {
            // While frozen, held arrows are dropped so movement does not resume from a button held
            // before the freeze.
            leftPressed = false;
            rightPressed = false;
            uiAxis = 0;
        }
        if (transform.position.z != 0)
        {
            transform.position = new Vector3(transform.position.x, transform.position.y, 0);
        }
        //Restart (test)
        if (Input.GetKeyDown("r"))
        {
            UnityEngine.SceneManagement.SceneManager.LoadScene(0);
        }
        //Restart 2 (test)
        if (Input.GetKeyDown("t"))
        {
            UnityEngine.SceneManagement.SceneManager.LoadScene(1);
        }
        //Quit
        if (Input.GetKey("escape"))
        {
            Application.Quit();
        }

        //Reset mobile buttons
        uiJump = false;
        uiAtt = false;
        uiDash = false;
    }

    private void FixedUpdate()
    {
        //Gravity and doble jump CD
        if (!ctrl.isGrounded)
        {
            if (dashed != 1)
            {
                jumpSpeed -= 1.5f * Time.deltaTime;
            }                
            // The airtime timer stops at -1 rather than falling without limit.
            if (doubleJumpCD > -1)
            {
                doubleJumpCD -= Time.deltaTime;
            }
            // A ray cast 0.75 units upward from 0.5 above the pivot detects a ceiling on lmask.
            // Only upward speed is zeroed, so the player starts falling straight away.
            if (Physics.Raycast(transform.position + new Vector3(0, 0.5f, 0), Vector3.up, 0.75f, lmask))
            {
                if (jumpSpeed > 0)
                {
                    jumpSpeed = 0;
                }
            }
        }
        else
        {
            // Landing restores the double jump charge, the 0.25 s airtime timer and the dash, and
            // keeps a small downward speed so the player stays grounded.
            jumpSpeed = -0.01f;
            jumpCount = 1;
            doubleJumpCD = 0.25f;
            dashed = 0;
            anim.SetBool("Jump", false);
        }

        //Model orientation
        if (dashed != 1)
        {
            if (facing)
            {
                model.transform.forward = new Vector3(1, 0, 0);
            }
            else
            {
                model.transform.forward = new Vector3(-1, 0, 0);
            }
        }        

        //Dash
        if (dashed == 1)
        {
            jumpSpeed = 0;
            anim.SetBool("Dash", true);
        }
        else
        {
            anim.SetBool("Dash", false);
        }

        //Attack
        if (attackCD >0)
        {
            attackCD -= Time.deltaTime;
        }
        // With a 0.5 cooldown the Attack flag is on while attackCD is above 0.4, that is, for the
        // first 0.1 s.
        if (attackCD > attackCDvalue - 0.1f)
        {
            anim.SetBool("Attack", true);
        }
        else
        {
            anim.SetBool("Attack", false);
        }

        //HP
        if (hpCD > -0.1f) //CD (blink if hp lost)
        {
            hpCD -= Time.deltaTime;
            rendModel[0].enabled = !rendModel[0].enabled;
            rendModel[1].enabled = rendModel[0].enabled;
            rendModel[2].enabled = rendModel[0].enabled;
        }
        // Once the timer is spent, the model is forced visible in case blinking stopped on a
        // hidden step.
        if (hpCD <= 0)
        {
            if (!rendModel[0].enabled || !rendModel[2].enabled || !rendModel[2].enabled) //Fix if colliding with dmg when getting hit
            {
                rendModel[0].enabled = true;
                rendModel[1].enabled = true;
                rendModel[2].enabled = true;
            }
        }
        // Death teleports the player with the controller disabled, then refills hp and the three
        // hearts. Temporary loot and the temporary score are thrown away, because they were only
        // kept once a checkpoint was reached.
        if (hp <= 0)
        {
            ctrl.enabled = false;
            transform.position = lastCheckpoint != null ? lastCheckpoint.transform.position : iniPos;
            ctrl.enabled = true;
            tempLootList.Clear();
            hp = 3;
            canvas.tempScore = 0;
            // These loops never increment i. Each pass removes index 0, so they run until the list
            // is empty. Every dead enemy needs an EnemyScript component.
            for (int i =0; i < deadEnemies.Count;)
            {
                deadEnemies[0].transform.position = deadEnemies[0].GetComponent<EnemyScript>().iniPos;
                deadEnemies[0].SetActive(true);
                deadEnemies[0].GetComponent<EnemyScript>().dead = false;
                deadEnemies.RemoveAt(0);
            }
            for (int i = 0; i < pickedLoot.Count;)
            {
                pickedLoot[0].SetActive(true);
                pickedLoot.RemoveAt(0);
            }
            for (int i = 0; i < 3; i++)
            {
                CanvasScript.canvas.hearts[i].SetActive(true);
            }
        }

        //Animations
        if (currentSpeed != 0)
        {
            anim.SetBool("Run", true);
        }
        else
        {
            anim.SetBool("Run", false);
        }
        // When frozen, all four animation flags are forced off, overriding the values set above.
        if (!canMove)
        {
            anim.SetBool("Run", false);
            anim.SetBool("Attack", false);
            anim.SetBool("Dash", false);
            anim.SetBool("Jump", false);
        }
    }

    /// <summary>
    /// Moves to state 2, so a second dash waits for landing. All three dash emitters are stopped
    /// whichever direction was used.
    /// </summary>
    private void EndDash()
    {
        dashed = 2;
        var dash = dashPart.emission;
        dash.enabled = false;
        var dashR = dashEffR.emission;
        dashR.enabled = false;
        var dashL = dashEffL.emission;
        dashL.enabled = false;
    }

    /// <summary>
    /// Emits jump particles for a 0.05 s burst.
    /// </summary>
    private IEnumerator DJparts()
    {
        var part = jumpPart.emission;
        part.enabled = true;
        yield return new WaitForSeconds(0.05f);
        part.enabled = false;
    }

    /// <summary>
    /// Each layer check runs on its own, with no else between them. Layer numbers used: 12 hallway,
    /// 13 and 19 temporary loot, 11 and 15 damage, 16 container, 17 checkpoint, 18 UI, 20 win.
    /// </summary>
    private void OnTriggerEnter(Collider other)
    {
        if (other.gameObject.layer == 12) //Hallway change
        {
            Debug.Log("Collider");
            ctrl.enabled = false;
            // The destination is the trigger's first child. The controller is disabled during the
            // teleport.
            transform.position = other.transform.GetChild(0).transform.position; //Move character to another hallway
            ctrl.enabled = true;
        }
        if (other.gameObject.layer == 13) //Respawneable container
        {
            // The container's name and 100 points go into the temporary records. Both are lost on
            // death unless a checkpoint is reached first. The container itself is destroyed.
            tempLootList.Add(other.gameObject.name);
            canvas.tempScore += 100;
            Instantiate(lootPart, other.transform.position, lootPart.transform.rotation);
            Destroy(other.gameObject);
        }
        if (other.gameObject.layer == 19) //Respawneable loot
        {
            // The loot is only deactivated and remembered in pickedLoot, so a death can reactivate
            // it. No score is added here.
            tempLootList.Add(other.gameObject.name);
            pickedLoot.Add(other.gameObject);
            Instantiate(lootPart, other.transform.position, lootPart.transform.rotation);
            other.gameObject.SetActive(false);
        }
        if (other.gameObject.layer == 11 || other.gameObject.layer == 15) //Hurt
        {
            // A hit only counts while hpCD is spent. hp is decremented before indexing, so going
            // from 3 to 2 hides hearts[2]. Enemy attacks (layer 15) are destroyed; enemies (layer
            // 11) are recorded for revival.
            if (hpCD <= 0)
            {
                hp--;
                CanvasScript.canvas.hearts[hp].SetActive(false);
                hpCD = 2;
                if (other.gameObject.layer == 11) //Enemys
                {
                    deadEnemies.Add(other.gameObject);
                }
                if (other.gameObject.layer == 15) //Enemy atttack
                {
                    Destroy(other.gameObject);                    
                }
            }
        }
        if (other.gameObject.layer == 16) //Non-respawneable container
        {
            // Freezes the player, hands lootList to the canvas and disables the box collider so
            // the container triggers only once.
            canMove = false;
            canvas.loot = lootList;
            other.gameObject.GetComponent<BoxCollider>().enabled = false;
            canvas.StartContainers();
        }
        if (other.gameObject.layer == 17) //Checkpoint (save)
        {
            // A checkpoint commits temporary loot and score and destroys the previous checkpoint
            // object. It becomes the respawn point, its collider is disabled and an effect appears
            // 2.5 above its parent. pickedLoot is cleared, so loot taken before it no longer comes
            // back.
            if (tempLootList.Count >0)
            {
                lootList.AddRange(tempLootList);
                tempLootList.Clear();
            }
            if (lastCheckpoint != null)
            {
                Destroy(lastCheckpoint.gameObject);
            }
            canvas.score += canvas.tempScore;
            canvas.tempScore = 0;
            lastCheckpoint = other.gameObject;
            other.gameObject.GetComponent<BoxCollider>().enabled = false;
            Instantiate(checkPart, other.transform.parent.transform.position + new Vector3(0,2.5f,0), checkPart.transform.rotation);
            pickedLoot.Clear();
            // A parent named "Checkpoint Blockback" has its second child switched on.
            if (other.transform.parent.gameObject.name == "Checkpoint Blockback")
            {
                other.transform.parent.transform.GetChild(1).gameObject.SetActive(true);
            }
        }
        // Fires only while the player can move. The trigger is deactivated and its name is passed
        // to ToggleUI.
        if (other.gameObject.layer == 18 && canMove) //UI elements
        {
            canMove = false;
            other.gameObject.SetActive(false);
            canvas.ToggleUI(other.gameObject.name);
        }
        if (other.gameObject.layer == 20) //Win
        {
            // Freezes the player and calls SendScore with 0.
            canMove = false;
            canvas.SendScore(0);
        }
    }

    /// <summary>
    /// Repeats the hit handling for colliders the player stays inside, so remaining in damage costs
    /// another heart every 2 seconds.
    /// </summary>
    private void OnTriggerStay(Collider other)
    {
        if (other.gameObject.layer == 11 || other.gameObject.layer == 15) //Hurt
        {
            if (hpCD <= 0)
            {
                hp--;
                CanvasScript.canvas.hearts[hp].SetActive(false);
                hpCD = 2;
                if (other.gameObject.layer == 11) //Enemys
                {
                    deadEnemies.Add(other.gameObject);
                }
                if (other.gameObject.layer == 15) //Enemy atttack
                {
                    Destroy(other.gameObject);
                }
            }
        }
    }
}
