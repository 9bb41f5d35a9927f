/*
 * Shows a scrollable ranking made of three boards (all-time, month and week), built from prefab
 * text rows and filled from a web request. Start creates ListSize rows per board and hides every
 * board but the selected one. OnEnable and the t key fetch the ranking, split it, and write names
 * and scores, marking the rows whose device id matches this device. Update handles tapping a tab,
 * which slides the old board out and the new one in. It also handles dragging the list with a
 * decaying fling velocity, clamping its height, and leaving through Back or Escape.
 */
using UnityEngine;
using System.Collections;

[System.Serializable]
public class RankingList : MonoBehaviour
{
    public AudioSource soundTrack;
    public Transform loader;

    public GameObject menuScreen;
    public GameObject game;

    public GameObject numberPrefab;
    public GameObject namePrefab;
    public GameObject scorePrefab;

    /// <summary>
    /// Boards that can be shown; each one's name must equal the name of the tab object that selects
    /// it, since Update matches them by name.
    /// </summary>
    public GameObject[] listArray;
    /// <summary>
    /// Board currently shown; it is replaced when another tab is tapped, and it is the only board
    /// Start leaves in place.
    /// </summary>
    public Transform selectedList;

    public GameObject allTimeNumbers;
    public GameObject allTimeNames;
    public GameObject allTimeScores;

    public GameObject monthNumbers;
    public GameObject monthNames;
    public GameObject monthScores;

    public GameObject weekNumbers;
    public GameObject weekNames;
    public GameObject weekScores;

    /// <summary>
    /// Rows created per board in Start; server entries past this count are not shown.
    /// </summary>
    public int ListSize;
    /// <summary>
    /// Local x a board is parked at when not shown; the slide-out check in Update treats the board
    /// as arrived once its x passes hideListPosX minus 0.5 from below.
    /// </summary>
    public float hideListPosX;

    /// <summary>
    /// Local y of the first row; Start lowers it by TextSpaceY after every row, so afterwards it
    /// holds the y just below the last row.
    /// </summary>
    public float FirstLinePos;
    public float TextSpaceY;
    public float NameSpaceX;
    public float ScoreSpaceX;

    /// <summary>
    /// Bounds on this object's world y, enforced only while its Collider is enabled.
    /// </summary>
    public float LimiteMaxY;
    public float LimiteMinY;

    /// <summary>
    /// Scale from one frame's drag step to added fling velocity.
    /// </summary>
    public float boosterVelocity;
    /// <summary>
    /// Lerp rate, per second, for sliding boards in and out.
    /// </summary>
    public float animationVelocity;

    public GameObject errorMsg;

    public Transform nameMask;

    private TextMesh[] allTimeNumber;
    private TextMesh[] allTimeName;
    private TextMesh[] allTimeScore;

    private TextMesh[] monthNumber;
    private TextMesh[] monthName;
    private TextMesh[] monthScore;

    private TextMesh[] weekNumber;
    private TextMesh[] weekName;
    private TextMesh[] weekScore;

    /// <summary>
    /// This device's unique identifier, compared against the third field of each player entry.
    /// </summary>
    private string myDeviceID;
    private string deviceID;

    private Ray ray;
    private RaycastHit hit;

    private Vector3 listVelocity = new Vector3();

    /// <summary>
    /// World y under the pointer in the previous frame of a drag, or 0 after release.
    /// </summary>
    private float strHitPoint;

    /// <summary>
    /// changeList is set while a board swap runs; enterAnotherList marks its second half, sliding
    /// the new board in; listDontMove blocks drag scrolling after a tab tap until the swap ends.
    /// </summary>
    private bool changeList;
    private bool enterAnotherList;
    private bool listDontMove = false;

    /// <summary>
    /// Board being slid out during a swap.
    /// </summary>
    private Transform listToChange;

    /// <summary>
    /// Local x saved in Awake, to which the panel returns once a load succeeds.
    /// </summary>
    private float iniPos;

    private bool loaded;

    /// <summary>
    /// Runs on each activation, so every reopening fetches the ranking anew; the first time, Unity
    /// calls it before Start, but the coroutine touches the rows only after the request yields, by
    /// which time Start has built them.
    /// </summary>
    public virtual void OnEnable()
    {
        StartCoroutine(InputNames());
        errorMsg.SetActive(false);
    }

    // INPUTANDO OS VALORES
    public virtual IEnumerator InputNames()
    {
        // Parked at x 100 until a response arrives; on error it stays there while the error
        // message shows.
        transform.localPosition = new Vector3(100,
            transform.localPosition.y, transform.localPosition.z);

        loaded = false;

        loader.gameObject.SetActive(true);

        WWWForm form = new WWWForm();

        form.AddField("action", "getRanking");

        WWW web = new WWW("http://www.studio.example/projects/reidabola/rankingNew.php", form);

        // Control returns here once the request has finished, with either error or text set.
        yield return web;

        if (!string.IsNullOrEmpty(web.error))
        {
            loader.gameObject.SetActive(false);
            errorMsg.SetActive(true);
        }
        else
        {
            loaded = true;

            loader.gameObject.SetActive(false);

            transform.localPosition = new Vector3(iniPos,
                transform.localPosition.y, transform.localPosition.z);

            // The response is expected to hold three "####" sections, in the order week, month,
            // all-time. An empty section keeps its place and blanks its list.
            string[] sections = web.text.Split(new string[] { "####" }, System.StringSplitOptions.None);

            // Players are split on "||||" with empty pieces dropped, so a trailing separator or an
            // empty section adds no row.
            string[] weekPlayers = sections[0].Split(new string[] { "||||" }, System.StringSplitOptions.RemoveEmptyEntries);
            string[] monthPlayers = sections[1].Split(new string[] { "||||" }, System.StringSplitOptions.RemoveEmptyEntries);
            string[] allTimePlayers = sections[2].Split(new string[] { "||||" }, System.StringSplitOptions.RemoveEmptyEntries);

            LoopInputNames(allTimePlayers, allTimeName, allTimeScore);
            LoopInputNames(monthPlayers, monthName, monthScore);
            LoopInputNames(weekPlayers, weekName, weekScore);
        }
    }

    /// <summary>
    /// Writes up to slotName.Length players into one board's name and score rows and blanks the
    /// remaining rows; slotScore must be at least as long as slotName. Example: with 10 slots and 3
    /// players, rows 0 to 2 get text and rows 3 to 9 are cleared.
    /// </summary>
    public virtual void LoopInputNames(string[] player, TextMesh[] slotName, TextMesh[] slotScore)
    {
        for (int i = 0; i < slotName.Length; i++)
        {
            // Each load starts the row plain: the name's own colour and no mask from an earlier
            // load.
            slotName[i].renderer.material.color = namePrefab.renderer.sharedMaterial.color;
            Transform oldMasks = slotName[i].transform.Find("maskPos");
            for (int m = oldMasks.childCount - 1; m >= 0; m--)
                Destroy(oldMasks.GetChild(m).gameObject);

            if (i < player.Length)
            {
                // Empty fields keep their places, so an empty name or device id stays in its slot.
                // Fewer than three fields throws.
                string[] currPlayer = player[i].Split(new string[] { "----" }, System.StringSplitOptions.None);

                slotName[i].text = currPlayer[0];
                slotScore[i].text = currPlayer[1];

                deviceID = currPlayer[2];

                // A matching row gets a mask under its maskPos child. The prefab needs a child named
                // maskPos.
                if (deviceID == myDeviceID)
                {
                    slotName[i].renderer.material.color = Color.yellow;

                    Transform currPos = slotName[i].transform.Find("maskPos");

                    // The mask is created at maskPos and made its child, so it moves with the row
                    // as the board scrolls or slides.
                    var currMask = (Transform) Instantiate(nameMask,
                    currPos.position, currPos.rotation);

                    currMask.transform.parent = currPos;

                    // Only the local z scale is set to 1; x and y keep the values they had after
                    // parenting.
                    currMask.transform.localScale = new Vector3(
                        currMask.transform.localScale.x, currMask.transform.localScale.y, 1);
                }
            }
            else
            {
                slotName[i].text = string.Empty;
                slotScore[i].text = string.Empty;
            }
        }
    }

    // Use this for initialization
    public virtual void Awake()
    {
        // Read before Start moves the panel to x 100, so it holds the laid-out position.
        iniPos = transform.localPosition.x;
    }

    public virtual void Start()
    {
        // Parked at x 100 until InputNames gets a response.
        transform.localPosition = new Vector3(100,
            transform.localPosition.y, transform.localPosition.z);

        listDontMove = false;
        enterAnotherList = false;
        changeList = false;

        // PEGANDO O DEVICE ID
        myDeviceID = SystemInfo.deviceUniqueIdentifier;

        // POPULANDO COM SCORES VAZIOS
        this.allTimeNumber = new TextMesh[this.ListSize];
        this.allTimeName = new TextMesh[this.ListSize];
        this.allTimeScore = new TextMesh[this.ListSize];

        this.monthNumber = new TextMesh[this.ListSize];
        this.monthName = new TextMesh[this.ListSize];
        this.monthScore = new TextMesh[this.ListSize];

        this.weekNumber = new TextMesh[this.ListSize];
        this.weekName = new TextMesh[this.ListSize];
        this.weekScore = new TextMesh[this.ListSize];

        // INICIALIZANDO OS VALORES
        for (int i = 0; i < this.ListSize; i++)
        {
            // ALLTIME

            // NUMERO
            GameObject allTimeNumberGO = (GameObject)GameObject.Instantiate(numberPrefab, Vector3.zero, Quaternion.identity);
            // Each row is parented to its column and placed at x 0 for numbers, NameSpaceX for
            // names and ScoreSpaceX for scores, at the current FirstLinePos.
            allTimeNumberGO.transform.parent = allTimeNumbers.transform; 
            allTimeNumberGO.transform.localPosition = new Vector3(0, FirstLinePos, 0);
            this.allTimeNumber[i] = (TextMesh)allTimeNumberGO.GetComponent("TextMesh");
            // Rank numbers are set once here; loads rewrite only names and scores.
            this.allTimeNumber[i].text = "" + (i + 1);

            // NOME
            GameObject allTimeNameGO = (GameObject)GameObject.Instantiate(namePrefab, Vector3.zero, Quaternion.identity);
            allTimeNameGO.transform.parent = allTimeNames.transform;
            allTimeNameGO.transform.localPosition = new Vector3(NameSpaceX, FirstLinePos, 0);
            this.allTimeName[i] = (TextMesh)allTimeNameGO.GetComponent("TextMesh");

            // SCORE
            GameObject allTimeScoreGO = (GameObject)GameObject.Instantiate(scorePrefab, Vector3.zero, Quaternion.identity);
            allTimeScoreGO.transform.parent = allTimeScores.transform;
            allTimeScoreGO.transform.localPosition = new Vector3(ScoreSpaceX, FirstLinePos, 0);
            this.allTimeScore[i] = (TextMesh)allTimeScoreGO.GetComponent("TextMesh");

            // MONTHLY

            // NUMERO
            GameObject monthNumberGO = (GameObject)GameObject.Instantiate(numberPrefab, Vector3.zero, Quaternion.identity);
            monthNumberGO.transform.parent = monthNumbers.transform;
            monthNumberGO.transform.localPosition = new Vector3(0, FirstLinePos, 0);
            this.monthNumber[i] = (TextMesh)monthNumberGO.GetComponent("TextMesh");
            this.monthNumber[i].text = "" + (i + 1);

            // NOME
            GameObject monthNameGO = (GameObject)GameObject.Instantiate(namePrefab, Vector3.zero, Quaternion.identity);
            monthNameGO.transform.parent = monthNames.transform;
            monthNameGO.transform.localPosition = new Vector3(NameSpaceX, FirstLinePos, 0);
            this.monthName[i] = (TextMesh)monthNameGO.GetComponent("TextMesh");

            // SCORE
            GameObject monthScoreGO = (GameObject)GameObject.Instantiate(scorePrefab, Vector3.zero, Quaternion.identity);
            monthScoreGO.transform.parent = monthScores.transform;
            monthScoreGO.transform.localPosition = new Vector3(ScoreSpaceX, FirstLinePos, 0);
            this.monthScore[i] = (TextMesh)monthScoreGO.GetComponent("TextMesh");

            // WEEKLY

            // NUMERO
            GameObject weekNumberGO = (GameObject)GameObject.Instantiate(numberPrefab, Vector3.zero, Quaternion.identity);
            weekNumberGO.transform.parent = weekNumbers.transform;
            weekNumberGO.transform.localPosition = new Vector3(0, FirstLinePos, 0);
            this.weekNumber[i] = (TextMesh)weekNumberGO.GetComponent("TextMesh");
            this.weekNumber[i].text = "" + (i + 1);

            // NOME
            GameObject weekNameGO = (GameObject)GameObject.Instantiate(namePrefab, Vector3.zero, Quaternion.identity);
            weekNameGO.transform.parent = weekNames.transform;
            weekNameGO.transform.localPosition = new Vector3(NameSpaceX, FirstLinePos, 0);
            this.weekName[i] = (TextMesh)weekNameGO.GetComponent("TextMesh");

            // SCORE
            GameObject weekScoreGO = (GameObject)GameObject.Instantiate(scorePrefab, Vector3.zero, Quaternion.identity);
            weekScoreGO.transform.parent = weekScores.transform;
            weekScoreGO.transform.localPosition = new Vector3(ScoreSpaceX, FirstLinePos, 0);
            this.weekScore[i] = (TextMesh)weekScoreGO.GetComponent("TextMesh");

            // Steps down for the next row: with FirstLinePos 4 and TextSpaceY 0.5, rows sit at 4,
            // 3.5, 3 and so on.
            FirstLinePos = FirstLinePos - this.TextSpaceY;
        }

        // Boards are matched by name, and every board but the selected one is moved to
        // hideListPosX, keeping its y and z.
        foreach (GameObject list in listArray)
        {
            if (list.transform.name != selectedList.name)
            {
                list.transform.localPosition = new Vector3(hideListPosX,
                    list.transform.localPosition.y, list.transform.localPosition.z);
            }
        }
    }

    public virtual void Update()
    {
        // Escape acts like Back: it plays the sound, shows menu and game, and hides the panel's
        // parent.
        if (Input.GetKeyDown(KeyCode.Escape))
        {
            // TOCANDO O SOM
            soundTrack.Play();

            menuScreen.SetActive(true);
            game.SetActive(true);

            transform.parent.gameObject.SetActive(false);
        }

        // CASO O PLAYER TENHA MUDADO A LISTA
        if (changeList)
        {
            // First half of a swap: each frame the old board covers a share of deltaTime times
            // animationVelocity of its remaining gap to hideListPosX, so it slows as it nears the
            // target.
            if (!enterAnotherList)
            {
                Vector3 endPos = (new Vector3(hideListPosX,
                    listToChange.localPosition.y, listToChange.localPosition.z));

                listToChange.localPosition = Vector3.Lerp(listToChange.localPosition,
                    endPos, Time.deltaTime * animationVelocity);

                // Once within 0.5 of the target, the board is snapped there with y and z set to 0,
                // the list's world y is reset to 0, and the second half starts in this same frame.
                if (listToChange.localPosition.x > (hideListPosX - 0.5f))
                {
                    listToChange.localPosition = (new Vector3(hideListPosX, 0, 0));

                    transform.position = new Vector3(transform.position.x,
                        0, transform.position.z);

                    enterAnotherList = true;
                }
            }

            if (enterAnotherList)
            {
                // Second half: the new board eases toward local zero the same way and is snapped
                // to x 0 once below 0.1, which ends the swap and unblocks drag scrolling.
                selectedList.localPosition = Vector3.Lerp(selectedList.localPosition,
                    Vector3.zero, Time.deltaTime * animationVelocity);

                if (selectedList.localPosition.x < 0.1f)
                {
                    selectedList.localPosition = new Vector3(0,
                        selectedList.localPosition.y, selectedList.localPosition.z);

                    enterAnotherList = false;
                    changeList = false;
                    listDontMove = false;
                }
            }
        }

        // DEV FUNCTION
        if (Input.GetKeyDown("t"))
        {
            // Reloads the ranking on t, the same as reactivating the panel.
            StartCoroutine(InputNames());
        }

        // CASO ESTEJA PRESSIONANDO O BOTAO
        if (Input.GetButtonDown("Fire1"))
        {
            // A press stops any fling at once, both on the Rigidbody and in the stored velocity.
            GetComponent<Rigidbody>().velocity = Vector3.zero;
            listVelocity = Vector3.zero;

            ray = Camera.main.ScreenPointToRay(Input.mousePosition);

            // DETECTANDO ALVO
            if (Physics.Raycast(ray, out hit))
            {
                // CLICOU NA LISTA
                if (hit.transform.name == "RankingList")
                {
                    // Start point of the drag; the held-button block below turns changes from it
                    // into movement.
                    this.strHitPoint = hit.point.y;
                }

                // CLICOU NA BARRINHA
                else if ((hit.transform.name == "AllTime") ||
                          (hit.transform.name == "Month") ||
                          (hit.transform.name == "Week"))
                {
                    // CASO NÃO ESTEJA MEXENDO NA LISTA
                    if (hit.transform.name != selectedList.name)
                    {
                        // Tapping the tab of the board already shown does nothing; any other tab
                        // blocks dragging until the swap it starts has ended.
                        listDontMove = true;

                        // CASO NÃO ESTEJE MEXENDO NA LISTA
                        if (!changeList)
                        {
                            // A tap during a running swap only blocks dragging; otherwise the
                            // tab's board becomes selectedList and the old board is queued to
                            // slide out.
                            foreach (GameObject list in listArray)
                            {
                                // MUDANDO A SELECTED LIST
                                if (list.transform.name == hit.transform.name)
                                {
                                    this.listToChange = this.selectedList;
                                    this.selectedList = list.transform;

                                    this.changeList = true;
                                }
                            }
                        }
                    }
                }
                // CLICOU NO BOTÃO DE VOLTAR
                else if (hit.transform.name == "Back")
                {
                    // TOCANDO O SOM
                    soundTrack.Play();

                    menuScreen.SetActive(true);
                    game.SetActive(true);

                    transform.parent.gameObject.SetActive(false);
                }
            }
        }

        if (Input.GetButtonUp("Fire1"))
        {
            // Cleared on release so the next press starts from its own hit point.
            this.strHitPoint = 0;
        }

        // MECHENDO NA LISTA
        if (Input.GetButton("Fire1") && !listDontMove)
        {
            // While the button is held and dragging is not blocked, each frame moves this object
            // in y by how far the hit point moved since the last frame.
            ray = Camera.main.ScreenPointToRay(Input.mousePosition);

            // DETECTANDO ALVO
            if (Physics.Raycast(ray, out hit))
            {
                if (this.strHitPoint != hit.point.y &&
                    hit.transform.name == "RankingList")
                {
                    transform.position = new Vector3(transform.position.x,
                        transform.position.y + (hit.point.y - strHitPoint), transform.position.z);

                    // The same step also feeds the fling: a step of 0.2 with boosterVelocity 10
                    // adds 2.
                    this.listVelocity.y = this.listVelocity.y + (hit.point.y - strHitPoint)
                        * boosterVelocity;
                }
            }

            // The next frame measures its step from here.
            this.strHitPoint = hit.point.y;

            // While held, the velocity decays toward zero by 30 per second and is zeroed once
            // within 1, so a slow drag leaves no fling.
            if (this.listVelocity.y > 1)
            {
                this.listVelocity.y = this.listVelocity.y - (30 * Time.deltaTime);
            }
            else if (this.listVelocity.y < -1)
            {
                this.listVelocity.y = this.listVelocity.y + (30 * Time.deltaTime);
            }
            else
            {
                this.listVelocity = Vector3.zero;
            }
        }

        if (!Input.GetButton("Fire1"))
        {
            // After release it decays by only 15 per second and is pushed to the Rigidbody each
            // frame: a fling of 4 falls to 1 in 0.2 s and then stops.
            if (this.listVelocity.y > 1)
            {
                this.listVelocity.y = this.listVelocity.y - (15 * Time.deltaTime);
            }
            else if (this.listVelocity.y < -1)
            {
                this.listVelocity.y = this.listVelocity.y + (15 * Time.deltaTime);
            }
            else
            {
                this.listVelocity = Vector3.zero;
            }

            GetComponent<Rigidbody>().velocity = this.listVelocity;
        }

        // LIMITANDO
        if ((transform.position.y < this.LimiteMinY) &&
             (GetComponent<Collider>().enabled == true))
        {
            // Clamps world y between LimiteMinY and LimiteMaxY, but only while the Collider is
            // enabled.
            transform.position = new Vector3(transform.position.x,
                this.LimiteMinY, transform.position.z);
        }

        if ((transform.position.y > this.LimiteMaxY) &&
             (GetComponent<Collider>().enabled == true))
        {
            transform.position = new Vector3(transform.position.x,
                this.LimiteMaxY, transform.position.z);
        }
    }
}
