/*
 * Drives one round participant, either the human player or a bot, moving on the x–z plane. Start
 * wires up named child objects, the hat and GameManager settings, then disables the component
 * until it is enabled again. FixedUpdate counts down every power-up timer, arms or disarms the
 * holder, and runs the slide attack that a stopMove request triggers. Update picks bot targets and
 * steers them through MovePlayer. Trigger contact with named items grants power-ups, and
 * collisions pass through CollisionDo to TakePush for shoves or to YouGotKilled for kills, which
 * takes the participant out of play.
 */
using UnityEngine;
using UnityEngine.UI;

public class Controll : MonoBehaviour {
    public Sprite Icon;
    public bool Bot;
    public bool Shield;
    public GameObject botTarget;
    /// <summary>
    /// Seconds left before a bot re-plans its target; any value below zero forces a re-plan, and
    /// the code sets it to -1 whenever a target is reached, lost or changes state.
    /// </summary>
    private float timerHoldTarget;
    /// <summary>
    /// Every object tagged Pivot, gathered once in Start; bots pick random entries as wander and
    /// detour targets.
    /// </summary>
    private GameObject[] pivots;
    /// <summary>
    /// Last hunter a bot noticed; cleared at each re-plan.
    /// </summary>
    private GameObject seenHunter;
    private GameObject[] weaponSkins;
    private int pivotCount;
    public float speed;
    /// <summary>
    /// Multiplier on run velocity: 1 normally, 1.5 while the Speed item lasts.
    /// </summary>
    private float speedBonus;
    public GameObject weapon;
    public GameObject jetpackPlayer;
    /// <summary>
    /// Jetpack instance currently worn; null when none.
    /// </summary>
    private GameObject jetpackDressed;
    public int killCount;
    /// <summary>
    /// Kills in the current armed streak; reset to 0 when the weapon is lost, while killCountRowMax
    /// keeps the best streak.
    /// </summary>
    public int killCountRowCur;
    public int killCountRowMax;
    private Rigidbody rb;
    private Animator animator;
    private GameObject skin;
    public float attackDelay;
    /// <summary>
    /// Seconds since the last slide began; it starts at 999 so attackDelay does not hold back the
    /// first slide.
    /// </summary>
    public float ad_temp;
    public string nicks;
    public float attackMoveMax;
    /// <summary>
    /// Slide length copied into am_temp when a slide starts; reset to attackMoveMax on every
    /// non-slide step.
    /// </summary>
    private float attackMove;
    /// <summary>
    /// Seconds left in the current slide: positive means sliding, and player input and bot steering
    /// wait until it falls below zero.
    /// </summary>
    private float am_temp;
    private float slashTemp;
    /// <summary>
    /// Slide speed multiplier: 2 while a jetpack is worn, otherwise 1.
    /// </summary>
    private float slashBonus;
    /// <summary>
    /// True once the armed state has been applied, so arming and disarming each run once per
    /// change.
    /// </summary>
    private bool impostor;
    /// <summary>
    /// iAttack, iSpeed, iCamera, iShield and iJetpack hold seconds left on each power-up and fall
    /// by the step every physics update.
    /// </summary>
    [HideInInspector] public float iAttack;
    [HideInInspector] public GameObject weaponSkin;
    /// <summary>
    /// 0 knife, 1 shotgun, 2 flamegun, 3 chainsaw, set by the item picked up; values 1 to 3 also
    /// index weaponSkins.
    /// </summary>
    [HideInInspector] public int attackType;
    [HideInInspector] public float iAttackMax;
    [HideInInspector] public float iSpeed;
    [HideInInspector] public float iCamera;
    [HideInInspector] public float iShield;
    [HideInInspector] public float iJetpack;
    /// <summary>
    /// Drawn at each re-plan; only the value 1 sends an armed bot after the nearest Player.
    /// </summary>
    private int attackRandom;
    /// <summary>
    /// Request to stop running and try a slide, set on mouse release or by a bot's slash timer.
    /// </summary>
    private bool stopMove;
    /// <summary>
    /// Seconds of stun left; movement, slides and arming wait while it is positive.
    /// </summary>
    private float stunTimer;
    /// <summary>
    /// Countdown until a bot's next slide attempt.
    /// </summary>
    private float slashTimer;
    /// <summary>
    /// 1 moves toward the target, -1 moves away from it; MovePlayer applies it to both velocity and
    /// facing.
    /// </summary>
    private int invers;
    private GameObject deadAnim;
    private GameObject textureSkin;
    private GameObject downCircle;
    private GameObject effectSpeed;
    private GameObject effectSlash;
    private GameObject wayCircle;
    private GameObject playerName;
    private GameObject RefreshSlash;
    private GameObject RefreshKiller;
    private GameObject shieldEffect;
    /// <summary>
    /// Spaces bot item scans and wall checks to once every 0.3 seconds.
    /// </summary>
    private float timerRaycast;
    public bool startPlay;
    public float bonusKillerTime;
    private bool tutorial;

    public void StopAnimator() {
        skin.GetComponent<Animator>().enabled = false;
    }
    private void Start() {
        // GameManager is looked up by name on each use; base speed, tutorial flag, weapon skins
        // and hats all come from it.
        tutorial = GameObject.Find("GameManager").GetComponent<GameManager>().tutorial;
        weaponSkins = GameObject.Find("GameManager").GetComponent<GameManager>().WeaponSkins;
        speed = GameObject.Find("GameManager").GetComponent<GameManager>().playerSpeed;
        if (Bot == false) {
            // SpeedStart is a one-shot bonus, cleared as soon as it is read, so only this spawn
            // gets it. Example: base speed 10 becomes 14.
            if(PlayerPrefs.GetInt("SpeedStart") == 1) {
                PlayerPrefs.SetInt("SpeedStart", 0);
                speed *= 1.4f;
            }
            // The player's resting mass is 2; FixedUpdate restores 2 for the player and 1 for bots
            // after each slide.
            GetComponent<Rigidbody>().mass = 2;
        }
        // Random start values stagger the raycast and slash timers so bots do not act in lockstep.
        timerRaycast = Random.Range(0, 0.49f);
        invers = 1;
        slashTimer = Random.Range(0.5f, 13f);
        speedBonus = 1;
        slashBonus = 1f;
        pivots = GameObject.FindGameObjectsWithTag("Pivot");
        pivotCount = pivots.Length;
        // The knife model stays hidden until the holder is armed with attackType 0.
        weapon.active = false;
        ad_temp = 999;
        am_temp = -1;
        // Children are matched by exact name; later code uses these fields without null checks, so
        // each named child must exist.
        foreach (Transform child in transform) {
            if (child.name == "skin") {
                skin = child.gameObject;
            }
            if (child.name == "deadAnim") {
                deadAnim = child.gameObject;
            }
            if (child.name == "texture") {
                textureSkin = child.gameObject;
            }
            if (child.name == "downCircle") {
                downCircle = child.gameObject;
            }
            if (child.name == "effect_speed") {
                effectSpeed = child.gameObject;
            }
            if (child.name == "effect_slash") {
                effectSlash = child.gameObject;
            }
            if (child.name == "wayCircle") {
                wayCircle = child.gameObject;
            }
            if (child.name == "playerName") {
                playerName = child.gameObject;
            }
            if (child.name == "RefreshSlash") {
                RefreshSlash = child.gameObject;
            }
            if (child.name == "RefreshKiller") {
                RefreshKiller = child.gameObject;
            }
            if (child.name == "shieldEffect") {
                shieldEffect = child.gameObject;
            }
        }
        shieldEffect.active = false;
        // Bots get a minimap marker and lose the player-only guide objects; their ground circle is
        // fully transparent until arming turns it red.
        if (Bot){
            GameObject.Find("map").GetComponent<miniMap>().CreateOnMap(gameObject);
            Destroy(wayCircle.gameObject);
            Destroy(RefreshSlash.gameObject);
            downCircle.GetComponent<SpriteRenderer>().color = new Color(1, 1, 1, 0);
        }
        else {
            downCircle.GetComponent<SpriteRenderer>().color = new Color(1, 1, 1, 1f);
        }
        // Outside the menu these labels are detached so they no longer inherit this object's
        // position and rotation.
        if(GameObject.Find("GameManager").GetComponent<GameManager>().inMenu == false) {
            playerName.transform.parent = null;
        }
        if (GameObject.Find("GameManager").GetComponent<GameManager>().inMenu == false) {
            RefreshSlash.transform.parent = null;
        }
        if (GameObject.Find("GameManager").GetComponent<GameManager>().inMenu == false) {
            RefreshKiller.transform.parent = null;
        }
        effectSlash.GetComponent<TrailRenderer>().emitting = false;
        deadAnim.active = false;
        effectSpeed.active = false;
        rb = GetComponent<Rigidbody>();
        animator = skin.GetComponent<Animator>();
        // The component disables itself, so Update and FixedUpdate do not run until it is enabled
        // again.
        this.enabled = false;
        GameObject[] hats = GameObject.Find("GameManager").GetComponent<GameManager>().Hats;
        GameObject box_hat = weapon.transform.parent.gameObject;
        GameObject hat = this.gameObject;
        if(Bot == true) {
            // Bots draw from -10 up to the hat count and clamp negatives to 0, which weights hat 0
            // heavily. Example: with 5 hats the range holds 15 integers, 11 of which give hat 0.
            int hatIndex = Random.Range(-10, hats.Length);
            if(hatIndex < 0){
                hatIndex = 0;
            }
            hat = Instantiate(hats[hatIndex], box_hat.transform.position, box_hat.transform.rotation);
        }
        if(Bot == false) {
            // The player wears the hat index saved under CurHat.
            hat = Instantiate(hats[PlayerPrefs.GetInt("CurHat")], box_hat.transform.position, box_hat.transform.rotation);
        }
        // Hats attach to the weapon's parent, the same anchor the jetpack uses.
        hat.transform.parent = box_hat.transform;
        hat.transform.localPosition = Vector3.zero;
    }
    private void FixedUpdate() {
        // Inside FixedUpdate, Time.deltaTime returns the fixed step, so every timer below counts
        // down in seconds.
        float deltaTime = Time.deltaTime;
        ad_temp += deltaTime;
        am_temp -= deltaTime;
        iAttack -= deltaTime;
        iSpeed -= deltaTime;
        iJetpack -= deltaTime;
        iShield -= deltaTime;
        // -9999 marks the camera bonus as already restored, so it is neither decremented nor
        // restored again.
        if (iCamera != -9999f) {
            iCamera -= deltaTime;
        }
        slashTemp += deltaTime;
        stunTimer -= deltaTime;
        slashTimer -= deltaTime;
        timerRaycast -= deltaTime;
        // The Stun animation ends once the 1.5 seconds set in TakePush run out.
        if (stunTimer < 0 && animator.GetBool("Stun") == true) {
            animator.SetBool("Stun", false);
        }
        if (iShield < 0 && Shield == true) {
            Shield = false;
            shieldEffect.active = false;
        }
        if (iJetpack < 0 && jetpackDressed != null) {
            Destroy(jetpackDressed);
            slashBonus = 1f;
        }
        if (iCamera < 0 && iCamera != -9999f) {
            if (Bot == false && Camera.main.GetComponent<CameraMovement>() != null) {
                Camera.main.GetComponent<CameraMovement>().SetFieldView(new Vector2(16f, -1));
            }
            iCamera = -9999f;
        }
        // This reset only runs in the 1.5 seconds after the bonus expires; iSpeed keeps falling
        // after that and the branch is skipped.
        if(iSpeed < 0 && iSpeed > -1.5f) {
            if(speedBonus > 1) {
                effectSpeed.active = false;
            }
            speedBonus = 1;
        }
        // Arming applies once while iAttack is positive and no stun is active. The else branch
        // disarms once when time runs out or when a stun lands while armed: it drops the extra
        // weapon skin, ends the kill streak, restores the Player tag and calls NewItem with a
        // value from 0 to 3.
        if (iAttack > 0 && stunTimer < 0) {
            if (impostor == false) {
                if (attackType == 0) {
                    weapon.active = true;
                }
                impostor = true;
            }
        }
        else {
            if (impostor == true) {
                if (weaponSkin != null) {
                    Destroy(weaponSkin);
                }
                killCountRowCur = 0;
                attackType = 0;
                if (Bot == false) {
                    downCircle.GetComponent<SpriteRenderer>().color = new Color(1, 1, 1, 1f);
                }
                else {
                    downCircle.GetComponent<SpriteRenderer>().color = new Color(1, 1, 1, 0);
                }
                gameObject.tag = "Player";
                GameObject.Find("GameManager").GetComponent<GameManager>().NewItem(Random.Range(0, 4));
                if (weapon.active == true) {
                    weapon.active = false;
                }
                impostor = false;
            }
        }
        // Holding the mouse with joystick input runs the player; releasing the mouse queues a
        // slide.
        if (!Bot){
            if (Input.GetMouseButton(0) && am_temp < 0 && stunTimer < 0) {
                if(CnControls.CnInputManager.GetAxis("Horizontal") != 0 || CnControls.CnInputManager.GetAxis("Vertical") != 0) {
                    // Footstep audio starts only on the change into running.
                    if (!animator.GetBool("Run")) {
                        GameObject.Find("s_steps").GetComponent<AudioSource>().Play();
                    }
                    // Scaling by 100 lets MovePlayer push any nonzero input to full speed.
                    // Example: axes (0.2, 0.1) become (20, 10), then (1, 0.5).
                    MovePlayer(new Vector2(CnControls.CnInputManager.GetAxis("Horizontal"), CnControls.CnInputManager.GetAxis("Vertical")) * 100);
                    animator.SetBool("Run", true);
                }
            }
            if (Input.GetMouseButtonUp(0)) {
                stopMove = true;
                GameObject.Find("s_steps").GetComponent<AudioSource>().Stop();
            }
        }

        // A queued stop always ends the run animation, but a slide only starts when no slide is
        // active and attackDelay has passed since the last one began.
        if (stopMove && stunTimer <= 0) {
            stopMove = false;
            animator.SetBool("Run", false);
            if (am_temp < 0 && ad_temp > attackDelay) {
                if (Bot == false) {
                    GameObject.Find("s_slide").GetComponent<AudioSource>().Play();
                }
                animator.SetBool("Attack", true);
                // Mass rises to 10 during the slide so contact moves the slider less.
                am_temp = attackMove;
                ad_temp = 0;
                if (GetComponent<Rigidbody>() != null) {
                    GetComponent<Rigidbody>().mass = 10;
                }
                effectSlash.GetComponent<TrailRenderer>().emitting = true;
            }
        }
        // While am_temp is positive the body moves forward each step at 0.4 of run speed, doubled
        // by a jetpack. Example: speed 10, step 0.02 and slashBonus 2 give 0.16 units per step.
        if (am_temp > 0 && stunTimer <= 0) {
            transform.Translate(Vector3.forward * speed * .4f * Time.fixedDeltaTime * slashBonus);
        }
        else{
           // The Attack flag marks the step a slide ends; mass and trail are restored only then.
           if (animator.GetBool("Attack")) {
                attackMove = attackMoveMax;
                if (Bot == true) {
                    GetComponent<Rigidbody>().mass = 1;
                }
                if (Bot == false) {
                    GetComponent<Rigidbody>().mass = 2;
                }
                effectSlash.GetComponent<TrailRenderer>().emitting = false;
           }
           animator.SetBool("Attack", false);
           // Resetting on every non-slide step makes each slide last attackMoveMax seconds;
           // am_temp starts at -1, so this runs before the first slide.
           attackMove = attackMoveMax;
           if(attackMove > attackMoveMax) { attackMove = attackMoveMax; }
        }

    }
    private void Update() {
        // Bots plan only between slides; the player branch only watches for mouse release.
        if (Bot == true) {
            timerHoldTarget -= Time.deltaTime;
            if (am_temp < 0){
                  // Arriving within 1 unit of the target forces a re-plan.
                  if(botTarget != null && Vector3.Distance(botTarget.transform.position, transform.position) < 1) {
                      timerHoldTarget = -1;
                  }
                  if(timerHoldTarget > 1.5f) {
                      // Keeps the last object tagged "Enemy", i.e. a current hunter, until the next
                      // re-plan; the hold timer is shortened so the bot reacts soon.
                      foreach (GameObject hunter in GameObject.FindGameObjectsWithTag("Enemy")) {
                          seenHunter = hunter;
                          timerHoldTarget = Random.Range(0.5f, 1.2f);
                      }
                  }
                  //Find Item
                  if(seenHunter == null && timerRaycast < 0) {
                      foreach (GameObject item in GameObject.FindGameObjectsWithTag("Item")) {
                          if(Vector3.Distance(item.transform.position, transform.position) < 5.5f) {
                              botTarget = item;
                          }
                      }
                  }
                  // Re-plan: default to a random pivot held for 0.7 to 8 seconds, then let the
                  // bot's state override it.
                  if (timerHoldTarget < 0) {
                      botTarget = pivots[Random.Range(0, pivotCount)];
                      timerHoldTarget = Random.Range(.7f, 8f);
                      invers = 1;
                      // An armed bot re-plans every 0.5 to 2 seconds.
                      if(iAttack > 0) {
                          timerHoldTarget = Random.Range(.5f, 2);
                      }
                      else if(seenHunter != null && Vector3.Distance(seenHunter.transform.position, transform.position) < 7.5f) {
                          invers = -1;
                          if(transform.position.x > -11 && transform.position.x < 11 && transform.position.z > -11 && transform.position.z < 11) {
                              botTarget = seenHunter;
                          }
                          else {
                              timerHoldTarget = -1;
                          }
                      }
                      seenHunter = null;
                      // Integer Random.Range excludes its upper bound, so this yields -1, 0 or 1,
                      // and the chase below happens about one time in three.
                      attackRandom = Random.Range(-1, 2);
                      if(iAttack > 0 && attackRandom > 0) {
                          float nearestDistance = 9999;
                          // Only objects tagged Player qualify, so armed (Enemy) and dead
                          // (untagged) participants are never chased.
                          foreach (GameObject player in GameObject.FindGameObjectsWithTag("Player")) {
                              if(Vector3.Distance(player.transform.position, transform.position) < nearestDistance) {
                                  if(player != this.gameObject) {
                                      nearestDistance = Vector3.Distance(player.transform.position, transform.position);
                                      botTarget = player;
                                  }
                              }
                          }
                      }
                  }
                  //When Raycast Hited
                  if(timerRaycast < 0) {
                      timerRaycast = .3f;
                      if(botTarget != null) {
                          LayerMask mask = LayerMask.GetMask("Wall");
                          if (Physics.Raycast(transform.position, botTarget.transform.position - transform.position, 2, mask)) {
                              int testLoop = 15;
                              while (testLoop > 0) {
                                  testLoop--;
                                  botTarget = pivots[Random.Range(0, pivotCount)];
                                  if (!Physics.Raycast(transform.position, botTarget.transform.position - transform.position, 2, mask)) {
                                      testLoop = 0;
                                  }
                              }
                              timerHoldTarget = Random.Range(.8f, 2);
                          }
                      }
                      else {
                          // Without a target the bot re-plans right away.
                          timerHoldTarget = -1;
                      }
                  }
                  
            }
            // Steering runs each frame outside slides and stuns. When slashTimer expires a slide
            // is queued, and the next one comes sooner while armed (0.5 to 5 seconds instead of
            // 0.5 to 10).
            if (am_temp < 0 && botTarget != null && stunTimer < 0) {
                if (slashTimer < 0) {
                    stopMove = true;
                    if(iAttack < 0) {
                        slashTimer = Random.Range(0.5f, 10f);
                    }
                    if (iAttack > 0) {
                        slashTimer = Random.Range(0.5f, 5f);
                    }
                }
                // The raw x/z offset is passed in; MovePlayer scales it so the larger axis is 1,
                // and offsets under 1 on both axes are not scaled up.
                MovePlayer(new Vector2(botTarget.transform.position.x - transform.position.x, botTarget.transform.position.z - transform.position.z));
                animator.SetBool("Run", true);
                return;
            }
        }
        else{
            if (Input.GetMouseButtonUp(0)) {
                stopMove = true;
                GameObject.Find("s_steps").GetComponent<AudioSource>().Stop();
            }
        }
    } 
    /// <summary>
    /// Scales move so neither component exceeds 1 in magnitude while keeping its direction, then
    /// sets horizontal velocity and turns toward it. Example: (50, -200) becomes (1, -4) after the
    /// x step and (0.25, -1) after the y step.
    /// </summary>
    public void MovePlayer(Vector2 move) {
        float moveX = move.x;
        float moveY = move.y;
        // factor is infinite when moveX is 0, but it is only used when the magnitude of moveX
        // exceeds 1.
        float factor = 1 / moveX;
        if (moveX > 1 || moveX < -1) {
            moveX *= Mathf.Abs(factor);
            moveY *= Mathf.Abs(factor);
        }
        if (moveY > 1 || moveY < -1) {
            factor = 1 / moveY;
            moveX *= Mathf.Abs(factor);
            moveY *= Mathf.Abs(factor);
        }
        move = new Vector2(moveX, moveY);
        // Vertical velocity is kept so gravity still acts. Example: move (1, 0.5), speed 10, step
        // 0.02 and no bonus give x velocity 2 and z velocity 1.
        rb.velocity = new Vector3(move.x * speed * Time.fixedDeltaTime * 10 * speedBonus * invers, rb.velocity.y, move.y * speed * Time.fixedDeltaTime * 10 * speedBonus * invers);
        // invers turns a fleeing bot to face away from its target.
        float angleY = Mathf.Atan2(move.x * invers, move.y * invers) * Mathf.Rad2Deg;
        // Facing eases toward the movement angle by 10 times the fixed step per call instead of
        // snapping.
        float curangleY = Mathf.LerpAngle(transform.eulerAngles.y, angleY, Time.fixedDeltaTime * 10);
        transform.eulerAngles = new Vector3(0, curangleY, 0);
    }
    private void OnTriggerStay(Collider other) {
        // Items are told apart by GameObject name and are only taken once startPlay is set; each
        // is destroyed on pickup so it is collected once.
        if (other.tag == "Item" && startPlay == true) {
            //Weapon Item
            if(other.name == "Knife") {
                if (tutorial) {
                    GameObject.Find("GameManager").GetComponent<GameManager>().tutorStage = 2;
                }
                attackType = 0;
                if (weaponSkin != null) {
                    Destroy(weaponSkin);
                }
                weapon.active = true;
                Destroy(other.gameObject);
                iAttack = 8 + bonusKillerTime;
                downCircle.GetComponent<SpriteRenderer>().color = Color.red;
                timerHoldTarget = -1;
                gameObject.tag = "Enemy";
                // iAttackMax keeps the full duration while iAttack counts down.
                iAttackMax = iAttack;
                if (!Bot){
                    GameObject.Find("s_getSword").GetComponent<AudioSource>().Play();
                    GameObject itemUpText = GameObject.Find("t_itemUp");
                    itemUpText.GetComponent<Text>().text = "现在你是敌人";
                    itemUpText.transform.parent.gameObject.AddComponent<textInfo>();
                }
            }
            if (other.name == "Shotgun") {
                attackType = 1;
                if (weaponSkin != null) {
                    Destroy(weaponSkin);
                }
                // weaponSkins needs entries at indexes 1, 2 and 3 for these pickups.
                GameObject wSkin = Instantiate(weaponSkins[attackType], weapon.transform.position, weapon.transform.rotation);
                wSkin.transform.parent = weapon.transform.parent;
                wSkin.transform.localScale = new Vector3(0.008f, 0.008f, 0.008f);
                wSkin.AddComponent<OnOtherWeapon>();
                weaponSkin = wSkin;
                // The reload sound plays for bots as well as for the player.
                GameObject.Find("s_gunreload").GetComponent<AudioSource>().Play();
                Destroy(other.gameObject);
                iAttack = 8 + bonusKillerTime;
                downCircle.GetComponent<SpriteRenderer>().color = Color.red;
                timerHoldTarget = -1;
                gameObject.tag = "Enemy";
                iAttackMax = iAttack;
                if (!Bot) {
                    GameObject itemUpText = GameObject.Find("t_itemUp");
                    itemUpText.GetComponent<Text>().text = "现在你是敌人";
                    itemUpText.transform.parent.gameObject.AddComponent<textInfo>();
                }
            }
            if (other.name == "Flamegun") {
                attackType = 2;
                if (weaponSkin != null) {
                    Destroy(weaponSkin);
                }
                GameObject wSkin = Instantiate(weaponSkins[attackType], weapon.transform.position, weapon.transform.rotation);
                wSkin.transform.parent = weapon.transform.parent;
                wSkin.transform.localScale = new Vector3(0.005f, 0.005f, 0.005f);
                wSkin.AddComponent<OnOtherWeapon>();
                weaponSkin = wSkin;
                GameObject.Find("s_flame").GetComponent<AudioSource>().Play();
                Destroy(other.gameObject);
                iAttack = 8 + bonusKillerTime;
                downCircle.GetComponent<SpriteRenderer>().color = Color.red;
                timerHoldTarget = -1;
                gameObject.tag = "Enemy";
                iAttackMax = iAttack;
                if (!Bot) {
                    GameObject itemUpText = GameObject.Find("t_itemUp");
                    itemUpText.GetComponent<Text>().text = "现在你是敌人";
                    itemUpText.transform.parent.gameObject.AddComponent<textInfo>();
                }
            }
            if (other.name == "Sawchain") {
                attackType = 3;
                if (weaponSkin != null) {
                    Destroy(weaponSkin);
                }
                GameObject.Find("s_chainsaw").GetComponent<AudioSource>().Play();
                GameObject wSkin = Instantiate(weaponSkins[attackType], weapon.transform.position, weapon.transform.rotation);
                wSkin.transform.parent = weapon.transform.parent;
                wSkin.transform.localScale = new Vector3(0.008f, 0.008f, 0.008f);
                wSkin.AddComponent<OnOtherWeapon>();
                weaponSkin = wSkin;
                Destroy(other.gameObject);
                iAttack = 8 + bonusKillerTime;
                downCircle.GetComponent<SpriteRenderer>().color = Color.red;
                timerHoldTarget = -1;
                gameObject.tag = "Enemy";
                iAttackMax = iAttack;
                if (!Bot) {
                    GameObject itemUpText = GameObject.Find("t_itemUp");
                    itemUpText.GetComponent<Text>().text = "现在你是敌人";
                    itemUpText.transform.parent.gameObject.AddComponent<textInfo>();
                }
            }
            // Speed gives 1.5x run velocity for 8 seconds; FixedUpdate puts it back to 1 after
            // iSpeed drops below zero.
            if (other.name == "Speed") {
                Destroy(other.gameObject);
                iSpeed = 8;
                speedBonus = 1.5f;
                effectSpeed.active = true;
                if (!Bot) {
                    GameObject.Find("s_speedUp").GetComponent<AudioSource>().Play();
                    GameObject itemUpText = GameObject.Find("t_itemUp");
                    itemUpText.GetComponent<Text>().text = "速度提升";
                    itemUpText.transform.parent.gameObject.AddComponent<textInfo>();
                }
            }
            // Cam widens the player's view; FixedUpdate calls SetFieldView with (16, -1) when
            // iCamera runs out. Bots only get the timer.
            if (other.name == "Cam") {
                Destroy(other.gameObject);
                iCamera = 8;
                if (!Bot) {
                    GameObject.Find("s_iOther").GetComponent<AudioSource>().Play();
                    Camera.main.GetComponent<CameraMovement>().SetFieldView(new Vector2(18f, 1));
                    GameObject itemUpText = GameObject.Find("t_itemUp");
                    itemUpText.GetComponent<Text>().text = "增加视野";
                    itemUpText.transform.parent.gameObject.AddComponent<textInfo>();
                }
            }
            // Shield blocks kills for 8 seconds, because CollisionDo skips any target whose Shield
            // is true.
            if (other.name == "Shield") {
                Destroy(other.gameObject);
                iShield = 8;
                Shield = true;
                shieldEffect.active = true;
                if (!Bot) {
                    GameObject.Find("s_iShield").GetComponent<AudioSource>().Play();
                    GameObject itemUpText = GameObject.Find("t_itemUp");
                    itemUpText.GetComponent<Text>().text = "无敌";
                    itemUpText.transform.parent.gameObject.AddComponent<textInfo>();
                }
            }
            // A second jetpack replaces the worn one and restarts the 8 seconds; slashBonus 2
            // doubles slide speed until FixedUpdate removes the jetpack.
            if (other.name == "Jetpack") {
                Destroy(other.gameObject);
                iJetpack = 8;
                if (jetpackDressed != null) {
                    Destroy(jetpackDressed);
                }
                GameObject box_hat = weapon.transform.parent.gameObject;
                jetpackDressed = Instantiate(jetpackPlayer, box_hat.transform.position, jetpackPlayer.transform.rotation);
                jetpackDressed.transform.parent = box_hat.transform;
                jetpackDressed.transform.localEulerAngles = Vector3.zero;
                jetpackDressed.transform.localPosition = Vector3.zero;
                jetpackDressed.transform.localScale = new Vector3(0.02f, 0.02f, 0.02f);
                slashBonus = 2f;
                if (!Bot){
                    GameObject.Find("s_iOther").GetComponent<AudioSource>().Play();
                    GameObject itemUpText = GameObject.Find("t_itemUp");
                    itemUpText.GetComponent<Text>().text = "提升冲撞";
                    itemUpText.transform.parent.gameObject.AddComponent<textInfo>();
                }
            }

        }
    }
    private void OnCollisionStay(Collision collision) {
        // Body contact is handled here only while attackType is 0.
        if(attackType == 0) {
            CollisionDo(collision.collider.gameObject);
        }
    }
    /// <summary>
    /// At most one branch runs, since a shove needs iAttack below zero and a kill needs it above
    /// zero. Any object tagged Player must carry Controll, because both branches read it.
    /// </summary>
    public void CollisionDo(GameObject collision) {
        if (collision.tag == "Player" && am_temp > 0 && iAttack < 0) {
            collision.gameObject.GetComponent<Controll>().TakePush(gameObject);
        }
        if (iAttack > 0 && collision.tag == "Player" && !collision.gameObject.GetComponent<Controll>().Shield) {
            killCount++;
            killCountRowCur++;
            // killCountRowMax keeps the longest streak seen this round.
            if (killCountRowMax < killCountRowCur) {
                killCountRowMax = killCountRowCur;
            }
            GameObject.Find("s_kill").GetComponent<AudioSource>().Play();
            if (!Bot){
                GameObject doubleKillText = GameObject.Find("t_doubleKill");
                doubleKillText.GetComponent<Text>().text = "x" + killCountRowCur + " 击败";
                // The pop-up component is added only if one is not already running.
                if(doubleKillText.GetComponent<ScaleZfromZeroUI>() == null) {
                    doubleKillText.AddComponent<ScaleZfromZeroUI>();
                }
            }
            // The victim is removed first, then the killer's bot re-plans and the weapon's effect
            // plays.
            collision.gameObject.GetComponent<Controll>().YouGotKilled();
            timerHoldTarget = -1;
            if (attackType == 0){
                weapon.GetComponent<Animation>().Play();
            }
            if (attackType == 1) {
                // Shotgun hits spawn Effects[2] at the victim and flame hits spawn Effects[1];
                // Effects[0] is the death effect in YouGotKilled.
                GameObject.Find("s_shotgun").GetComponent<AudioSource>().Play();
                Instantiate(GameObject.Find("GameManager").GetComponent<GameManager>().Effects[2], collision.transform.position ,transform.rotation);
            }
            if (attackType == 2) {
                GameObject.Find("s_flame").GetComponent<AudioSource>().Play();
                Instantiate(GameObject.Find("GameManager").GetComponent<GameManager>().Effects[1], collision.transform.position, transform.rotation);
            }
            if (attackType == 3) {
                GameObject.Find("s_chainsaw").GetComponent<AudioSource>().Play();
            }
        }
    }
    /// <summary>
    /// Takes the participant out of play: reports its place, swaps the skin for the death animation
    /// and clears the tag so tag searches skip it. It then removes the collider, the rigidbody and
    /// this component; GetKill is called on every death, bot or player.
    /// </summary>
    public void YouGotKilled() {
        GameObject.Find("GameManager").GetComponent<GameManager>().SetPlayerPlace(this.gameObject, Bot);
        gameObject.tag = "Untagged";
        deadAnim.active = true;
        textureSkin.active = false;
        skin.active = false;
        downCircle.active = false;
        effectSpeed.active = false;
        playerName.active = false;
        if(Bot == false) {
            wayCircle.active = false;
            RefreshSlash.active = false;
            RefreshKiller.active = false;
            GameObject.Find("s_steps").GetComponent<AudioSource>().Stop();
            GameObject.Find("s_death").GetComponent<AudioSource>().Play();
        }
        Destroy(GetComponent<CapsuleCollider>());
        GameObject.Find("GameManager").GetComponent<GameManager>().GetKill();
        Instantiate(GameObject.Find("GameManager").GetComponent<GameManager>().Effects[0], transform.position, transform.rotation);
        Destroy(GetComponent<Rigidbody>());
        // Destroying this component stops Update and FixedUpdate for the body.
        Destroy(this);
    }
    /// <summary>
    /// Shoves this participant away from fromPlayer: it turns to face the pusher, takes a backward
    /// impulse of 5 and is stunned for 1.5 seconds. The guard needs stunTimer below -0.5, so a new
    /// push lands at least 2 seconds after the previous one.
    /// </summary>
    public void TakePush(GameObject fromPlayer) {
        if (stunTimer < -.5f) {
            if (Bot == false) {
                GameObject.Find("s_kickHit").GetComponent<AudioSource>().Play();
            }
            if (fromPlayer.GetComponent<Controll>().Bot == false) {
                GameObject.Find("s_kickHit").GetComponent<AudioSource>().Play();
            }
            // animator.speed goes back to 1 so the Stun animation plays at normal rate.
            animator.speed = 1;
            transform.LookAt(fromPlayer.transform);
            GetComponent<Rigidbody>().AddForce(-transform.forward * 5, ForceMode.Impulse);
            stunTimer = 1.5f;
            animator.SetBool("Stun", true);
        }
    }

}
