/*
 * Drives one player character in a Unity scene. Each physics step it reads a per-player set of
 * axes and keys, moves and turns the transform, applies jump, dash and roll forces to the
 * Rigidbody, and swaps between base, jump, roll and super visuals and between a box and a sphere
 * collider. Collisions and triggers, matched by tag, collect rings and emeralds, bounce the player
 * off springs and enemies, cost lives, and re-aim the three cameras by changing the offset separa
 * and the camera rotations. Score, rings and lives are private counters, and their Update methods
 * mirror each one into three HUD labels. The ActivateDe component found in Start gates input
 * through GameActive and chooses the camera and results layout through nPlayers. When the game
 * stops with no lives left, FixedUpdate totals the score and starts the results sequence.
 */
using System.Collections;
using UnityEngine;
using TMPro;

public class PlayerController : MonoBehaviour
{
    /// <summary>
    /// Camera offset from the player: CamControl puts CamP1, CamP2 and CamP3 at transform.position
    /// + separa every active step, and the zone triggers replace it to move the view.
    /// </summary>
    [SerializeField] public Vector3 separa;
    [SerializeField] public Vector3 separa2;
    /// <summary>
    /// Copied into both separa and separa2 when a giroN2 trigger is entered.
    /// </summary>
    [SerializeField] public Vector3 separa3;
    [SerializeField] private TrailRenderer TR;
    public ParticleSystem ring;
    public ParticleSystem spark;
    public Animator baseAn, superAn;
    private AudioSource PAudio;

    public AudioClip RingS, MenosRingS, VidaS, EsmeraldaS, EnemigoS, PinchoS, SpringS, SplashS, JumpS, RollS, DieS, RaileS, TeleportS, FINS;

    public Animator[] resultados;
    public GameObject[] resulta2;
    int num = 0;
    /// <summary>
    /// Each PlayerN flag enables one Controles method with its own axes and keys. If several are
    /// true, all of their inputs act on this same body in one step.
    /// </summary>
    public bool Player1, Player2, Player3, Player4, superGround;
    public float vel, velgir, forcefall;
    bool canDash;
    public bool isDashing;
    /// <summary>
    /// force is the jump velocity change and the base of the KillUP and Down pushes. forcenemy is
    /// the bounce off an enemy. Emerald pickups raise both.
    /// </summary>
    public float force = 10f, forcenemy = 15f;
    public float hinput;
    private float vinput;
    /// <summary>
    /// dashVelH divides the per-step forward push during a dash: 1 / 8 = 0.125 velocity change each
    /// physics step for dashTime seconds. springF is the upward acceleration from a Spring trigger.
    /// </summary>
    private float dashVelH = 8f, dashTime = .4f, limitgir = 25f, springF = 500f;

    private int score;
    public TextMeshProUGUI[] nScore;

    private int rings;
    public TextMeshProUGUI[] nRings;

    private int tScore;
    public TextMeshProUGUI[] ntScore;
    public GameObject[] ntscore;
    /// <summary>
    /// Emerald objects. Only the one at currentChaos is active, and NextChaos hides it and shows
    /// the next one.
    /// </summary>
    public GameObject[] Chaoses;
    public int currentChaos;

    /// <summary>
    /// Three HUD rows of emerald icons, one per layout, each with its own index. NextChaos advances
    /// all three together.
    /// </summary>
    public GameObject[] HUDChaoses;
    public int HUDcurrentChaos;

    public GameObject[] HUDChaosesP2;
    public int HUDcurrentChaosP2;

    public GameObject[] HUDChaosesP3;
    public int HUDcurrentChaosP3;

    public bool superForm;
    public GameObject super, baseForm;

    public TextMeshProUGUI[] nVidas;
    public TextMeshProUGUI[] nVidas2;
    /// <summary>
    /// Lives, kept at 5 or less by Update. A value below 0 means the run is over.
    /// </summary>
    public int vidas = 3;
    /// <summary>
    /// While true, Kill, KillUP and Kill-tagged collisions cost nothing. CoolDown sets it for 5 s,
    /// and SuperForms sets it every step in super form.
    /// </summary>
    public bool invencible;

    private bool OnRail;

    public GameObject JumpP, Roll, BaseP, GM, GM2, GM3, Mar, Aire, Caida, CamP3, CamP2, CamP1, FIN;

    public bool IsOnGround = true;

    private Rigidbody rb;
    public BoxCollider bc;
    public SphereCollider sc;

    private ActivateDe AD;
    private PlayerController PC;

    public bool EnZona1, EnZona2, EnZona3;

    void Start()
    {
        // Both nVidas and nVidas2 must have at least three labels, because these indexes are
        // fixed.
        PAudio = GetComponent<AudioSource>();
        nVidas[0].text = vidas.ToString();
        nVidas[1].text = vidas.ToString();
        nVidas[2].text = vidas.ToString();

        nVidas2[0].text = vidas.ToString();
        nVidas2[1].text = vidas.ToString();
        nVidas2[2].text = vidas.ToString();

        // Resets gravity to its normal value, because giroR2 raises it to -30 and only a Ground
        // collision or this start resets it.
        Physics.gravity = new Vector3(0, -10, 0);

        // Needs an active object tagged MainCanvas with an ActivateDe component. Every later step
        // reads GameActive and nPlayers from it, so a failed lookup stops all control.
        AD = GameObject.FindWithTag("MainCanvas").GetComponent<ActivateDe>();

        rb = GetComponent<Rigidbody>();
        bc = GetComponent<BoxCollider>();
        sc = GetComponent<SphereCollider>();

        // The player starts upright on the box collider. Jump and Rolling switch to the sphere,
        // and Base switches back.
        bc.enabled = true;
        sc.enabled = false;
    }

    private void FixedUpdate()
    {
        // Runs before the controls so that super form's collider, animator and invincibility
        // settings are reapplied at the start of every step.
        if(superForm)
        {
            SuperForms();
        }
        // Input, camera follow and helper-object placement run only while the game is active. The
        // order matters because LimitCam rescales hinput after the controls have used it and
        // before Movement places the cameras.
        if (AD.GameActive)
        {
            Controles();
            Controles2();
            Controles3();
            Controles4();
            LimitCam();
            Movement();
        }
        // End-of-run path, reached when Vidas takes the last life or the FIN trigger sets vidas to
        // -1. It runs every physics step while the game stays inactive, so the total and the
        // results coroutine are refreshed each step.
        if(!AD.GameActive && vidas <= 0)
        {
            Base();
            baseAn.SetBool("Muerto", true);

            if (rings >= 0)
            {
                // Each ring is worth 100 at the end: 12 rings with a score of 3400 gives 1200 +
                // 3400 = 4600.
                tScore = (rings * 100) + score;
            }
            else if(rings < 0)
            {
                tScore = score;
            }

            ntScore[0].text = tScore.ToString();
            ntScore[1].text = tScore.ToString();
            ntScore[2].text = tScore.ToString();
            StartCoroutine(Results());
        }
    }

    void Update()
    {
        // Switches to the split-screen camera that matches the player count. With one player
        // nothing changes, so CamP1 keeps whatever state the scene gave it.
        if (AD.nPlayers == 2)
        {
            CamP1.SetActive(false);
            CamP2.SetActive(true);
            CamP3.SetActive(false);
        }
        if (AD.nPlayers >= 3)
        {
            CamP1.SetActive(false);
            CamP2.SetActive(false);
            CamP3.SetActive(true);
        }
        // Trading 49 rings for a life: at 45 rings a Ring10 pickup gives 55, and the next frame
        // adds a life and calls RingsUpdate(-55), which brings rings to 0 and plays the ring sound
        // again.
        if (rings >= 49)
        {
            VidasUpdate(+1);
            PAudio.PlayOneShot(VidaS, 0.1f);
            RingsUpdate(-rings);
        }
        // Clamps lives to 5 in two steps: with 7 lives, VidasUpdate(-7) gives 0 and VidasUpdate(5)
        // gives 5. The labels briefly show 0 within the same frame.
        if (vidas >= 5)
        {
            VidasUpdate(-vidas);
            VidasUpdate(5);
        }
    }
    public void ScoreUpdate(int AddScore)
    {
        score += AddScore;
        nScore[0].text = score.ToString();
        nScore[1].text = score.ToString();
        nScore[2].text = score.ToString();
    }
    /// <summary>
    /// Adds a signed change to lives and writes it to all six life labels. A negative total is kept
    /// in vidas, because Vidas and FixedUpdate read it, but the labels show 0.
    /// </summary>
    public void VidasUpdate(int AddVidas)
    {
        vidas += AddVidas;
        nVidas[0].text = vidas.ToString();
        nVidas2[0].text = vidas.ToString();

        nVidas[1].text = vidas.ToString();
        nVidas2[1].text = vidas.ToString();

        nVidas[2].text = vidas.ToString();
        nVidas2[2].text = vidas.ToString();

        if (vidas < 0)
        {
            nVidas[2].text = "0";
            nVidas[1].text = "0";
            nVidas[0].text = "0";

            nVidas2[0].text = "0";
            nVidas2[1].text = "0";
            nVidas2[2].text = "0";
        }
    }
    /// <summary>
    /// Adds a signed change to rings, plays the ring sound even on a loss, and floors the count at
    /// 0. Losing 5 with 3 rings leaves 0, not -2.
    /// </summary>
    public void RingsUpdate(int AddRings)
    {
        PAudio.PlayOneShot(RingS, 0.1f);
        rings += AddRings;
        nRings[0].text = rings.ToString();
        nRings[1].text = rings.ToString();
        nRings[2].text = rings.ToString();

        // The floor is applied after the labels are written, so they are overwritten with 0 in
        // that case.
        if (rings < 0)
        {
            rings = 0;
            nRings[0].text = "0";
            nRings[1].text = "0";
            nRings[2].text = "0";
        }
    }

    private void OnCollisionEnter(Collision other)
    {
        // Landing resets gravity from the -30 set by giroR2, allows the next jump, and clears the
        // jump and rail animation states.
        if(other.gameObject.CompareTag("Ground"))
        {
            Physics.gravity = new Vector3(0, -10, 0);
            Aire.SetActive(true);
            IsOnGround = true;
            superAn.SetInteger("Salto", -1);
            baseAn.SetBool("EnRailes", false);
        }
        // Takes damage only outside the invincibility window, so one hit cannot cost several lives
        // in a row.
        if (other.gameObject.CompareTag("Kill") && invencible == false)
        {
            Vidas();
            if(other.gameObject.CompareTag("Pinchos"))
            {
                PAudio.PlayOneShot(PinchoS, 0.1f);
            }
        }
        // A single ring gives 1 ring and 100 points. A Ring10 below gives 10 rings and 10000
        // points.
        if (other.gameObject.CompareTag("Ring"))
        {
            spark.Play();
            Destroy(other.gameObject);
            RingsUpdate(1);
            ScoreUpdate(100);
        }
        if (other.gameObject.CompareTag("Ring10"))
        {
            Destroy(other.gameObject);
            RingsUpdate(10);
            ScoreUpdate(10000);
        }
        if (other.gameObject.CompareTag("Nube"))
        {
            // Acceleration mode scales the push by the step length: 900 over a 0.02 s step adds
            // about 18 units/s of upward speed. Because canDash is set, the player can still dash
            // after the bounce.
            rb.AddForce(Vector3.up * 900, ForceMode.Acceleration);
            PAudio.PlayOneShot(SpringS, 0.05f);
            Jump();
            canDash = true;
        }

    }
    private void OnTriggerEnter(Collider other)
    {
        // Entering a rail clears the fall-zone flag, turns the player to yaw 0 while keeping pitch
        // and roll, and 0.05 s later sets velgir to 90 through the Velgir coroutine.
        if (other.gameObject.CompareTag("Rail"))
        {
            PAudio.PlayOneShot(RaileS, 0.1f);
            // If the game has already stopped when the rail is reached, the death pose is shown
            // instead of the rail pose.
            if (AD.GameActive)
            {
                baseAn.SetBool("EnRailes", true);
            }
            else
            {
                baseAn.SetBool("EnRailes", false);
                baseAn.SetBool("Muerto", true);
            }
            Base();
            EnZona3 = false;
            transform.eulerAngles = new Vector3(transform.eulerAngles.x, 0, transform.eulerAngles.z);
            StartCoroutine(Velgir());
        }
        if (other.gameObject.CompareTag("FIN"))
        {
            // Setting lives below 0 and stopping the game sends FixedUpdate into its end-of-run
            // branch on the next physics step.
            vidas = -1;
            AD.GameActive = false;
        }
        if (other.gameObject.CompareTag("Chaos"))
        {
            // The pickup is deactivated, not destroyed, before Chaos advances the emerald
            // sequence.
            other.gameObject.SetActive(false);
            ScoreUpdate(50000);
            Chaos();
        }
        if (other.gameObject.CompareTag("Enemy"))
        {
            PAudio.PlayOneShot(EnemigoS, 0.1f);
            // Snaps the player onto the enemy before the upward velocity change, so the bounce
            // starts from the enemy's position. Default forcenemy is 15.
            transform.position = other.gameObject.transform.position;
            rb.AddForce(Vector3.up * forcenemy, ForceMode.VelocityChange);
            canDash = true;
            Jump();
            Destroy(other.gameObject);
            ScoreUpdate(100);
        }
        if (other.gameObject.CompareTag("Kill") && invencible == false)
        {
            Vidas();
        }
        if (other.gameObject.CompareTag("KillUP"))
        {
            PAudio.PlayOneShot(SplashS, 0.1f);
            Jump();
            // The relative up push is force * 15, which is 150 with the default force of 10. The
            // jump and the push still happen while invincible, but the life loss does not.
            rb.AddRelativeForce(Vector3.up * force * 15, ForceMode.VelocityChange);
            if (invencible == false)
            {
                Vidas();
            }
        }
        if (other.gameObject.CompareTag("Down"))
        {
            // A relative downward impulse of force * 10000, which is 100000 with the default
            // force.
            rb.AddRelativeForce(Vector3.down * force * 10000, ForceMode.Impulse);
        }
        // Leaves the fall zone: it clears the fall animation, puts the camera 5 units behind on z,
        // matches the camera rotation to GM, and disables this trigger so it fires once.
        if (other.gameObject.CompareTag("giroN"))
        {
            Caida.SetActive(false);
            EnZona1 = false;
            superAn.SetBool("EnCaida", false);
            baseAn.SetBool("EnCaida", false);
            separa = new Vector3(0f, 0f, -5f);
            CamP1.transform.rotation = GM.transform.rotation;
            CamP2.transform.rotation = GM.transform.rotation;
            CamP3.transform.rotation = GM.transform.rotation;
            other.gameObject.SetActive(false);
        }
        if(other.gameObject.CompareTag("giroN2"))
        {
            // Teleports the player to GM3's pose and copies that rotation to every camera. separa3
            // becomes the camera offset.
            PAudio.PlayOneShot(TeleportS, 0.1f);
            EnZona2 = true;
            transform.position = GM3.transform.position;
            transform.rotation = GM3.transform.rotation;
            CamP1.transform.rotation = GM3.transform.rotation;
            CamP2.transform.rotation = GM3.transform.rotation;
            CamP3.transform.rotation = GM3.transform.rotation;

            separa2 = separa3;
            separa = separa3;
        }
        if (other.gameObject.CompareTag("Transicion"))
        {
            // The trigger is disabled after starting the camera turn, so each Transicion trigger
            // runs once.
            StartCoroutine(Transicion());
            other.gameObject.SetActive(false);
        }
        if (other.gameObject.CompareTag("giroR"))
        {
            PAudio.PlayOneShot(TeleportS, 0.1f);
            EnZona1 = true;
            // Puts the camera 5 units off on -x and moves the player to GM2's position. Unlike
            // giroN2, it keeps the player's rotation and turns only the cameras.
            separa = new Vector3(-5f, 0, 0);
            transform.position = GM2.transform.position;
            CamP1.transform.rotation = GM2.transform.rotation;
            CamP2.transform.rotation = GM2.transform.rotation;
            CamP3.transform.rotation = GM2.transform.rotation;
        }
        if (other.gameObject.CompareTag("Caida"))
        {
            Aire.SetActive(false);
            baseAn.SetBool("EnCaida", true);
            superAn.SetBool("EnCaida", true);
            // Fall zone: the camera sits 10 units above the player, and the cameras take the
            // trigger's rotation.
            separa = new Vector3(0, 10, 0);
            EnZona3 = true;
            Caida.SetActive(true);
            CamP1.transform.rotation = other.transform.rotation;
            CamP2.transform.rotation = other.transform.rotation;
            CamP3.transform.rotation = other.transform.rotation;
        }
        if (other.gameObject.CompareTag("giroR2"))
        {
            EnZona3 = true;
            PAudio.PlayOneShot(TeleportS, 0.1f);
            baseAn.SetBool("EnRailes",false);
            CamP1.transform.rotation = other.transform.rotation;
            CamP2.transform.rotation = other.transform.rotation;
            CamP3.transform.rotation = other.transform.rotation;
            separa = new Vector3(0, 10, 0);
            // Triples gravity and drops the player from height 500. Gravity stays at -30 until a
            // Ground collision resets it.
            Physics.gravity = new Vector3(0, -30, 0);
            transform.position = new Vector3(0, 500, 0);
            Base();
            Aire.SetActive(false);
            Mar.SetActive(true);
        }

        if (other.gameObject.CompareTag("Spring"))
        {
            // Centers the player on the spring in x and z and lifts it 0.1 before the upward push
            // of springF.
            transform.position = new Vector3(other.gameObject.transform.position.x, transform.position.y + 0.1f, other.gameObject.transform.position.z);
            rb.AddForce(Vector3.up * springF, ForceMode.Acceleration);
            PAudio.PlayOneShot(SpringS, 0.05f);
            Jump();
        }
        if (other.gameObject.CompareTag("MoveRing"))
        {
            transform.position = new Vector3(other.gameObject.transform.position.x, other.transform.position.y, other.gameObject.transform.position.z);
            rb.AddForce(Vector3.up * 900, ForceMode.Acceleration);
            rb.AddForce(Vector3.forward * 900, ForceMode.Acceleration);
            PAudio.PlayOneShot(SpringS, 0.05f);
            // In super form a MoveRing only pushes the player and does not enter the jump pose.
            if(!superForm)
            Jump();
        }
        if (other.gameObject.CompareTag("Climb"))
        {
            EnZona2 = false;
        }
        if (other.gameObject.CompareTag("Caerse"))
        {
            EnZona2 = false;
            // Clears EnZona2 now and disables the touched object half a second later, through
            // Caerse.
            StartCoroutine(Caerse(other));
        }

    }

    /// <summary>
    /// Applies ten small turns and downward moves to each camera in a single frame, each one scaled
    /// by that frame's deltaTime, and then waits 10 s.
    /// </summary>
    private IEnumerator Transicion()
    {
        for (int i = 0; i < 10; i++)
        {
            CamP1.transform.Rotate(Vector3.up * Time.deltaTime * 90);
            CamP1.transform.Translate(Vector3.down * Time.deltaTime * 10);

            CamP2.transform.Rotate(Vector3.up * Time.deltaTime * 90);
            CamP2.transform.Translate(Vector3.down * Time.deltaTime * 10);

            CamP3.transform.Rotate(Vector3.up * Time.deltaTime * 90);
            CamP3.transform.Translate(Vector3.down * Time.deltaTime * 10);
        }
        yield return new WaitForSeconds(10f);
    }

    private void Movement()
    {
        // Jump, roll and base visuals are placed 0.5 below the body's pivot each active step, so
        // they follow the physics body.
        JumpP.transform.position = new Vector3(transform.position.x, transform.position.y - 0.5f, transform.position.z);
        Roll.transform.position = new Vector3(transform.position.x, transform.position.y - 0.5f, transform.position.z);
        BaseP.transform.position = new Vector3(transform.position.x, transform.position.y - 0.5f, transform.position.z);
        // GM and GM3 track the player's height and sit one unit behind on z at x = 0. GM2 sits one
        // unit behind on x at z = 0. The zone triggers move the player to them or copy their
        // rotation.
        GM.transform.position = new Vector3(0, transform.position.y, transform.position.z - 1);
        GM2.transform.position = new Vector3(transform.position.x - 1, transform.position.y, 0);
        GM3.transform.position = new Vector3(0, transform.position.y, transform.position.z - 1f);
        // Mar and Aire follow the player across x and z but keep their own height.
        Mar.transform.position = new Vector3(transform.position.x, Mar.transform.position.y, transform.position.z);
        Aire.transform.position = new Vector3(transform.position.x, Aire.transform.position.y, transform.position.z);
        CamControl();
    }

    private void Controles()
    {
        if (Player1 == true)
        {
            vinput = Input.GetAxis("Vertical");
            hinput = Input.GetAxis("Horizontal");
            // Turning and forward motion move the transform directly, scaled by velgir and vel.
            // Jump, dash and roll use Rigidbody forces.
            transform.Rotate(Vector3.up * Time.deltaTime * velgir * hinput);
            transform.Translate(Vector3.forward * Time.deltaTime * vel * vinput);

            baseAn.SetBool("Dolido", false);

            baseAn.SetFloat("Velocidad", Mathf.Abs(hinput));
            // This second call overrides the first: with hinput -0.3 and vinput 0.8, Velocidad
            // becomes 0.8.
            baseAn.SetFloat("Velocidad", Mathf.Max(Mathf.Abs(hinput), Mathf.Abs(vinput)));

            superAn.SetFloat("Velocidad", Mathf.Abs(hinput));
            superAn.SetFloat("Velocidad", Mathf.Max(Mathf.Abs(hinput), Mathf.Abs(vinput)));

            // Holding jump on the ground jumps. Jump() clears IsOnGround, so a fresh press in the
            // air reaches the dash branch once, and canDash is then spent until the next jump or
            // bounce.
            if (Input.GetKey(KeyCode.C) && IsOnGround == true && AD.GameActive == true)
            {
                PAudio.PlayOneShot(JumpS, 0.05f);
                Jump();
                rb.AddForce(Vector3.up * force, ForceMode.VelocityChange);
                canDash = true;
            }
            else if (Input.GetKeyDown(KeyCode.C) && canDash == true)
            {
                isDashing = true;
                canDash = false;
                TR.emitting = true;
                StartCoroutine(Dash());
            }
            // While dashing, a relative forward velocity change of 0.125 is added each step for
            // dashTime (0.4 s). At a 0.02 s step that is 20 pushes, about 2.5 units/s in total.
            if (isDashing == true)
            {
                limitgir = 25f;
                rb.AddRelativeForce(Vector3.forward / dashVelH, ForceMode.VelocityChange);
            }
            // On the press frame only the roll sound plays. Rolling and its forces start on the
            // next step while the key is held.
            if (Input.GetKeyDown(KeyCode.V) && AD.GameActive == true)
            {
                PAudio.PlayOneShot(RollS, 0.1f);
            }
            else
            {
                if (Input.GetKey(KeyCode.V) && AD.GameActive == true)
                {
                    Rolling();
                    rb.AddForce(Vector3.up * -forcefall, ForceMode.Impulse);
                    rb.AddForce(Vector3.forward * forcefall, ForceMode.Force);
                }
                else if (!Input.GetKeyUp(KeyCode.V) && IsOnGround == true)
                {
                    Base();
                }
            }

        }
    }
    /// <summary>
    /// Same scheme as Controles, on the second axis set with Keypad1 to jump and dash and Keypad2
    /// to roll. Here the roll also starts on the press frame, and the sound check comes after it.
    /// </summary>
    private void Controles2()
    {
        if (Player2 == true)
        {
            vinput = Input.GetAxis("Vertical2");
            hinput = Input.GetAxis("Horizontal2");
            transform.Rotate(Vector3.up * Time.deltaTime * velgir * hinput);
            transform.Translate(Vector3.forward * Time.deltaTime * vel * vinput);
            baseAn.SetBool("Dolido", false);

            baseAn.SetFloat("Velocidad", Mathf.Abs(hinput));
            baseAn.SetFloat("Velocidad", Mathf.Max(Mathf.Abs(hinput), Mathf.Abs(vinput)));

            superAn.SetFloat("Velocidad", Mathf.Abs(hinput));
            superAn.SetFloat("Velocidad", Mathf.Max(Mathf.Abs(hinput), Mathf.Abs(vinput)));

            if (Input.GetKey(KeyCode.Keypad1) && IsOnGround == true && AD.GameActive == true && Player2 == true)
            {
                PAudio.PlayOneShot(JumpS, 0.1f);
                Jump();
                rb.AddForce(Vector3.up * force, ForceMode.VelocityChange);
                canDash = true;
            }
            else if (Input.GetKeyDown(KeyCode.Keypad1) && canDash == true)
            {
                isDashing = true;
                canDash = false;
                TR.emitting = true;
                StartCoroutine(Dash2());
            }
            if (isDashing == true)
            {
                limitgir = 25f;
                rb.AddRelativeForce(Vector3.forward / dashVelH, ForceMode.VelocityChange);
            }
            if (Input.GetKey(KeyCode.Keypad2) && AD.GameActive == true)
            {
                Rolling();
                rb.AddForce(Vector3.up * -forcefall, ForceMode.Impulse);
                rb.AddForce(Vector3.forward * forcefall, ForceMode.Force);
            }
            else if (!Input.GetKeyUp(KeyCode.Keypad2) && IsOnGround == true)
            {
                Base();
            }
            if (Input.GetKeyDown(KeyCode.Keypad2) && AD.GameActive == true)
            {
                PAudio.PlayOneShot(RollS, 0.1f);
            }
        }
    }
    /// <summary>
    /// Same scheme for the third axis set, with N to jump and dash and M to roll.
    /// </summary>
    private void Controles3()
    {
        if (Player3 == true)
        {
            vinput = Input.GetAxis("Vertical3");
            hinput = Input.GetAxis("Horizontal3");
            transform.Rotate(Vector3.up * Time.deltaTime * velgir * hinput);
            transform.Translate(Vector3.forward * Time.deltaTime * vel * vinput);
            baseAn.SetBool("Dolido", false);

            baseAn.SetFloat("Velocidad", Mathf.Abs(hinput));
            baseAn.SetFloat("Velocidad", Mathf.Max(Mathf.Abs(hinput), Mathf.Abs(vinput)));

            superAn.SetFloat("Velocidad", Mathf.Abs(hinput));
            superAn.SetFloat("Velocidad", Mathf.Max(Mathf.Abs(hinput), Mathf.Abs(vinput)));

            if (Input.GetKey(KeyCode.N) && IsOnGround == true && AD.GameActive == true)
            {
                PAudio.PlayOneShot(JumpS, 0.1f);
                Jump();
                rb.AddForce(Vector3.up * force, ForceMode.VelocityChange);
                canDash = true;
            }
            else if (Input.GetKeyDown(KeyCode.N) && canDash == true)
            {
                isDashing = true;
                canDash = false;
                TR.emitting = true;
                StartCoroutine(Dash3());
            }
            if (isDashing == true)
            {
                limitgir = 25f;
                rb.AddRelativeForce(Vector3.forward / dashVelH, ForceMode.VelocityChange);
            }
            if (Input.GetKey(KeyCode.M) && AD.GameActive == true)
            {
                Rolling();
                rb.AddForce(Vector3.up * -forcefall, ForceMode.Impulse);
                rb.AddForce(Vector3.forward * forcefall, ForceMode.Force);
            }
            else if (!Input.GetKeyUp(KeyCode.M) && IsOnGround == true)
            {
                Base();
            }
            if (Input.GetKeyDown(KeyCode.M) && AD.GameActive == true)
            {
                PAudio.PlayOneShot(RollS, 0.1f);
            }
        }
    }
    /// <summary>
    /// Same scheme for the fourth axis set, with Period to jump and dash and Minus to roll.
    /// </summary>
    private void Controles4()
    {
        if (Player4 == true)
        {
            vinput = Input.GetAxis("Vertical4");
            hinput = Input.GetAxis("Horizontal4");
            transform.Rotate(Vector3.up * Time.deltaTime * velgir * hinput);
            transform.Translate(Vector3.forward * Time.deltaTime * vel * vinput);
            baseAn.SetBool("Dolido", false);

            baseAn.SetFloat("Velocidad", Mathf.Abs(hinput));
            baseAn.SetFloat("Velocidad", Mathf.Max(Mathf.Abs(hinput), Mathf.Abs(vinput)));

            superAn.SetFloat("Velocidad", Mathf.Abs(hinput));
            superAn.SetFloat("Velocidad", Mathf.Max(Mathf.Abs(hinput), Mathf.Abs(vinput)));

            if (Input.GetKey(KeyCode.Period) && IsOnGround == true && AD.GameActive == true)
            {
                PAudio.PlayOneShot(JumpS, 0.1f);
                Jump();
                rb.AddForce(Vector3.up * force, ForceMode.VelocityChange);
                canDash = true;
            }
            else if (Input.GetKeyDown(KeyCode.Period) && canDash == true)
            {
                isDashing = true;
                canDash = false;
                TR.emitting = true;
                StartCoroutine(Dash4());
            }
            if (isDashing == true)
            {
                limitgir = 25f;
                rb.AddRelativeForce(Vector3.forward / dashVelH, ForceMode.VelocityChange);
            }
            if (Input.GetKey(KeyCode.Minus) && AD.GameActive == true)
            {
                Rolling();
                rb.AddForce(Vector3.up * -forcefall, ForceMode.Impulse);
                rb.AddForce(Vector3.forward * forcefall, ForceMode.Force);
            }
            else if (!Input.GetKeyUp(KeyCode.Minus) && IsOnGround == true)
            {
                Base();
            }
            if (Input.GetKeyDown(KeyCode.Minus) && AD.GameActive == true)
            {
                PAudio.PlayOneShot(RollS, 0.1f);
            }
        }
    }
    /// <summary>
    /// Moves each of the four index-based sequences one step on, hiding the current item and
    /// showing the next. Every array needs an element at its index + 1.
    /// </summary>
    public void NextChaos()
    {
        Chaoses[currentChaos].SetActive(false);
        currentChaos += 1;
        Chaoses[currentChaos].SetActive(true);

        HUDChaoses[HUDcurrentChaos].SetActive(false);
        HUDcurrentChaos += 1;
        HUDChaoses[HUDcurrentChaos].SetActive(true);

        HUDChaosesP2[HUDcurrentChaosP2].SetActive(false);
        HUDcurrentChaosP2 += 1;
        HUDChaosesP2[HUDcurrentChaosP2].SetActive(true);

        HUDChaosesP3[HUDcurrentChaosP3].SetActive(false);
        HUDcurrentChaosP3 += 1;
        HUDChaosesP3[HUDcurrentChaosP3].SetActive(true);
    }
    /// <summary>
    /// Each emerald grants a larger bonus than the last: case 0 gives speed, and later cases add
    /// turn speed, jump force, enemy bounce, rings and lives. After the six pickups that advance,
    /// vel has gained 30, velgir 25, rings 85 and lives 9, before Update clamps lives to 5.
    /// </summary>
    private void Chaos()
    {
        switch (currentChaos)
        {
            case 0:
                NextChaos();

                PAudio.PlayOneShot(EsmeraldaS, 0.3f);
                StartCoroutine(ChaosTime());
                vel += 5;
                break;
            case 1:
                NextChaos();
                PAudio.PlayOneShot(EsmeraldaS, 0.3f);
                StartCoroutine(ChaosTime());
                velgir += 5f;
                vel += 5;
                break;
            case 2:
                NextChaos();
                PAudio.PlayOneShot(EsmeraldaS, 0.3f);
                StartCoroutine(ChaosTime());
                RingsUpdate(5);
                force += 10;
                velgir += 5f;
                vel += 5;
                break;
            case 3:
                NextChaos();
                PAudio.PlayOneShot(EsmeraldaS, 0.3f);
                StartCoroutine(ChaosTime());
                VidasUpdate(+1);
                RingsUpdate(10);
                forcenemy += 10;
                velgir += 5f;
                vel += 5;
                break;
            case 4:
                NextChaos();
                PAudio.PlayOneShot(EsmeraldaS, 0.3f);              
                StartCoroutine(ChaosTime());
                VidasUpdate(+3);
                RingsUpdate(20);
                velgir += 5f;
                vel += 5;
                break;
            case 5:
                NextChaos();
                PAudio.PlayOneShot(EsmeraldaS, 0.3f);
                StartCoroutine(ChaosTime());
                VidasUpdate(+5);
                RingsUpdate(50);
                velgir += 5f;
                vel += 5;
                break;
            // Case 6 does not advance, so currentChaos stays at 6. Any later pickup repeats this
            // branch: it hides the HUD icons, shows FIN and turns on super form.
            case 6:
                HUDChaoses[HUDcurrentChaos].SetActive(false);
                HUDChaosesP2[HUDcurrentChaosP2].SetActive(false);
                HUDChaosesP3[HUDcurrentChaosP3].SetActive(false);
                FIN.SetActive(true);
                StartCoroutine(ChaosTime());
                superForm = true;
                break;
        }
    }
    IEnumerator ChaosTime()
    {
        yield return new WaitForSeconds(5f);
    }
    /// <summary>
    /// Applies one hit: it removes up to 5 rings, then removes one life with the hurt sound and 5 s
    /// of invincibility. At 0 lives it drops to -1, plays the death and end sounds and stops the
    /// game.
    /// </summary>
    private void Vidas()
    {
        if (rings > 0)
        {
            RingsUpdate(-5);
        }

        // Only lives 0 through 5 match a case. Any other value, such as one above 5 before Update
        // clamps it, leaves lives unchanged.
        switch (vidas)
        {
            case 0:
                VidasUpdate(-1);             
                PAudio.PlayOneShot(DieS, 0.4f);
                StartCoroutine(CoolDown());
                AD.GameActive = false;
                PAudio.PlayOneShot(FINS, 0.9f);
                break;
            case 1:
                VidasUpdate(-1);
                PAudio.PlayOneShot(MenosRingS, 0.4f);
                StartCoroutine(CoolDown());
                break;
            case 2:
                VidasUpdate(-1);
                PAudio.PlayOneShot(MenosRingS, 0.4f);
                StartCoroutine(CoolDown());
                break;
            case 3:
                VidasUpdate(-1);
                PAudio.PlayOneShot(MenosRingS, 0.4f);
                StartCoroutine(CoolDown());
                break;
            case 4:
                VidasUpdate(-1);
                PAudio.PlayOneShot(MenosRingS, 0.4f);
                StartCoroutine(CoolDown());
                break;
            case 5:
                VidasUpdate(-1);
                PAudio.PlayOneShot(MenosRingS, 0.4f);
                StartCoroutine(CoolDown());
                break;
        }
    }

    private IEnumerator Velgir()
    {
        // Waits 0.05 s and then sets velgir to 90. Any turn speed gained from emeralds is replaced
        // by this value.
        yield return new WaitForSeconds(0.05f);
        velgir = 90f;
    }
    private IEnumerator Caerse(Collider other)
    {
        yield return new WaitForSeconds(.5f);
        other.gameObject.SetActive(false);
    }
    private IEnumerator Dash()
    {
        // Ends a dash after dashTime: it stops the trail and the forward pushes and sets limitgir
        // to 45. Dash2, Dash3 and Dash4 do the same for the other control sets.
        yield return new WaitForSeconds(dashTime);
        TR.emitting = false;
        isDashing = false;
        limitgir = 45f;
    }
    private IEnumerator Dash2()
    {
        yield return new WaitForSeconds(dashTime);
        isDashing = false;
        limitgir = 45f;
        TR.emitting = false;
    }
    private IEnumerator Dash3()
    {
        yield return new WaitForSeconds(dashTime);
        isDashing = false;
        limitgir = 45f;
        TR.emitting = false;
    }
    private IEnumerator Dash4()
    {
        yield return new WaitForSeconds(dashTime);
        isDashing = false;
        limitgir = 45f;
        TR.emitting = false;
    }
    /// <summary>
    /// Waits 1 s and then shows the results screen. resulta2 needs 6 entries and resultados 21,
    /// because the Vida parameter is set on indexes 0 to 20 for every player count.
    /// </summary>
    IEnumerator Results()
    {
        yield return new WaitForSeconds(1f);
        ntscore[0].SetActive(true);
        ntscore[1].SetActive(true);
        ntscore[2].SetActive(true);

        resulta2[0].SetActive(true);
        resulta2[1].SetActive(true);
        resulta2[2].SetActive(true);
        resulta2[3].SetActive(true);
        resulta2[4].SetActive(true);
        resulta2[5].SetActive(true);

        // Only the layout flag that matches nPlayers is set: P1 on the first 7 animators, and P2
        // or P3 on all 21.
        if (AD.nPlayers == 1)
        {
            resultados[0].SetBool("P1", true);
            resultados[1].SetBool("P1", true);
            resultados[2].SetBool("P1", true);
            resultados[3].SetBool("P1", true);
            resultados[4].SetBool("P1", true);
            resultados[5].SetBool("P1", true);
            resultados[6].SetBool("P1", true);
        }
        if (AD.nPlayers == 2)
        {
            resultados[0].SetBool("P2", true);
            resultados[1].SetBool("P2", true);
            resultados[2].SetBool("P2", true);
            resultados[3].SetBool("P2", true);
            resultados[4].SetBool("P2", true);
            resultados[5].SetBool("P2", true);
            resultados[6].SetBool("P2", true);
            resultados[7].SetBool("P2", true);
            resultados[8].SetBool("P2", true);
            resultados[9].SetBool("P2", true);
            resultados[10].SetBool("P2", true);
            resultados[11].SetBool("P2", true);
            resultados[12].SetBool("P2", true);
            resultados[13].SetBool("P2", true);
            resultados[14].SetBool("P2", true);
            resultados[15].SetBool("P2", true);
            resultados[16].SetBool("P2", true);
            resultados[17].SetBool("P2", true);
            resultados[18].SetBool("P2", true);
            resultados[19].SetBool("P2", true);
            resultados[20].SetBool("P2", true);
        }
        if (AD.nPlayers >= 3)
        {
            resultados[0].SetBool("P3", true);
            resultados[1].SetBool("P3", true);
            resultados[2].SetBool("P3", true);
            resultados[3].SetBool("P3", true);
            resultados[4].SetBool("P3", true);
            resultados[5].SetBool("P3", true);
            resultados[6].SetBool("P3", true);
            resultados[7].SetBool("P3", true);
            resultados[8].SetBool("P3", true);
            resultados[9].SetBool("P3", true);
            resultados[10].SetBool("P3", true);
            resultados[11].SetBool("P3", true);
            resultados[12].SetBool("P3", true);
            resultados[13].SetBool("P3", true);
            resultados[14].SetBool("P3", true);
            resultados[15].SetBool("P3", true);
            resultados[16].SetBool("P3", true);
            resultados[17].SetBool("P3", true);
            resultados[18].SetBool("P3", true);
            resultados[19].SetBool("P3", true);
            resultados[20].SetBool("P3", true);
        }
        resultados[0].SetInteger("Vida", -1);
        resultados[1].SetInteger("Vida", -1);
        resultados[2].SetInteger("Vida", -1);
        resultados[3].SetInteger("Vida", -1);
        resultados[4].SetInteger("Vida", -1);
        resultados[5].SetInteger("Vida", -1);
        resultados[6].SetInteger("Vida", -1);
        resultados[7].SetInteger("Vida", -1);
        resultados[8].SetInteger("Vida", -1);
        resultados[9].SetInteger("Vida", -1);
        resultados[10].SetInteger("Vida", -1);
        resultados[11].SetInteger("Vida", -1);
        resultados[12].SetInteger("Vida", -1);
        resultados[13].SetInteger("Vida", -1);
        resultados[14].SetInteger("Vida", -1);
        resultados[15].SetInteger("Vida", -1);
        resultados[16].SetInteger("Vida", -1);
        resultados[17].SetInteger("Vida", -1);
        resultados[18].SetInteger("Vida", -1);
        resultados[19].SetInteger("Vida", -1);
        resultados[20].SetInteger("Vida", -1);
        Base();
        // The up and down velocity changes are equal and opposite, so together they leave the
        // speed unchanged.
        rb.AddForce(Vector3.up, ForceMode.VelocityChange);
        baseAn.SetBool("Muerto", true);
        rb.AddForce(Vector3.down, ForceMode.VelocityChange);
    }

    /// <summary>
    /// Plays the hit effects and grants 5 s of invincibility. The Dolido flag is cleared again by
    /// the controls on the next active step.
    /// </summary>
    IEnumerator CoolDown()
    {
        ring.Play();
        baseAn.SetBool("Dolido", true);
        invencible = true;
        yield return new WaitForSeconds(5);
        invencible = false;
    }

    /// <summary>
    /// Returns to the upright pose: box collider on, sphere off, only the base visual shown. Unless
    /// superGround is set, the super model is placed one unit below the body.
    /// </summary>
    public void Base()
    {
        sc.enabled = false;
        bc.enabled = true;
        superAn.SetBool("Baja", false);
        JumpP.transform.position = transform.position;
        if (!superGround)
        {
            super.transform.position = new Vector3(transform.position.x, transform.position.y - 1, transform.position.z);
        }
        BaseP.SetActive(true);
        JumpP.SetActive(false);
        Roll.SetActive(false);
    }
    /// <summary>
    /// Forces the super form every step: box collider, super model shown, base form hidden, Bola
    /// set to -1, and invincibility set again so CoolDown's reset never lasts.
    /// </summary>
    public void SuperForms()
    {
        sc.enabled = false;
        bc.enabled = true;
        superAn.SetInteger("Bola", -1);
        invencible = true;
        JumpP.transform.position = transform.position;
        baseForm.SetActive(false);
        super.SetActive(true);
        JumpP.SetActive(false);
        Roll.SetActive(false);
    }
    /// <summary>
    /// Switches to the sphere collider for rolling. In super form it shows the super model 3 units
    /// below the body in its crouch state. Otherwise it shows only the roll visual.
    /// </summary>
    public void Rolling()
    {
        if(superForm)
        {
            sc.enabled = true;
            bc.enabled = false;
            super.transform.position = new Vector3(transform.position.x, transform.position.y - 3, transform.position.z);
            superAn.SetBool("Baja", true);
            superAn.SetBool("Baja", true);
            super.SetActive(true);
            baseForm.SetActive(false);
            Roll.SetActive(false);
            return;
        }
        sc.enabled = true;
        bc.enabled = false;
        BaseP.SetActive(false);
        JumpP.SetActive(false);
        Roll.SetActive(true);
    }
    /// <summary>
    /// Switches to the sphere collider and marks the player airborne, so the next jump waits for a
    /// Ground collision. In super form the super animator enters its ball and jump states.
    /// Otherwise only the jump visual is shown.
    /// </summary>
    public void Jump()
    {
        if (superForm)
        {
            sc.enabled = true;
            bc.enabled = false;
            superAn.SetInteger("Bola", 1);
            superAn.SetInteger("Salto", 1);
            IsOnGround = false;
            super.SetActive(true);
            baseForm.SetActive(false);
            Roll.SetActive(false);
            return;
        }
        sc.enabled = true;
        bc.enabled = false;
        IsOnGround = false;
        BaseP.SetActive(false);
        JumpP.SetActive(true);
        Roll.SetActive(false);
    }
    private void LimitCam()
    {
        // Scales hinput by (1 + deltaTime): 1 becomes 1.02 at a 0.02 s step. It runs after the
        // controls have already turned the player this step.
        hinput = hinput + hinput * Time.deltaTime;
    }
    private void CamControl()
    {
        // Places all three cameras at the same offset. Only the one that Update has activated is
        // seen.
        CamP1.transform.position = transform.position + separa;
        CamP2.transform.position = transform.position + separa;
        CamP3.transform.position = transform.position + separa;
    }
}
