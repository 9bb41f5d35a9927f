using UnityEngine;

/// <summary>
/// Slide toggle driven by Fire1. The option changes only on release. A drag that crosses local x =
/// 0 is treated as a drag; anything else counts as a tap on this object.
/// </summary>
[System.Serializable]
public class buttonSwitchSlide : MonoBehaviour
{
    public bool startActive = false;

    public Transform Switch;
    public float positionActive;
    public float positionDesactive;

    private Ray ray;
    private RaycastHit hit;

    private bool crossedMiddle = false;
    private float startButtonX;

    // OPTIONS SCRIPT
    private Options optionScr;

    // AS A FUNCTION

    public virtual void Active()
    {
        // SETANDO VALOR NO OPTION SCRIPT 
        optionScr.Activate(transform.name);

        // MUDANDO A IMAGEM
        // The active image uses vertical texture offset 0.5 and the inactive one uses 0. Both
        // images must sit at those offsets in the texture.
        renderer.material.mainTextureOffset = new Vector2(
            renderer.material.mainTextureOffset.x, 0.5f);

        // MUDANDO A POSICAO
        Switch.localPosition = new Vector3(positionActive,
            Switch.localPosition.y, Switch.localPosition.z);
    }

    public virtual void Desactive()
    {
        // SETANDO VALOR NO OPTION SCRIPT 
        optionScr.Deactivate(transform.name);

        // MUDANDO A IMAGEM
        renderer.material.mainTextureOffset = new Vector2(
            renderer.material.mainTextureOffset.x, 0);

        // MUDANDO A POSICAO
        Switch.localPosition = new Vector3(positionDesactive,
            Switch.localPosition.y, Switch.localPosition.z);
    }

    // POPULANDO 
    public virtual void Awake()
    {
        // Options must sit on the parent object. Active and Desactive call it without a null
        // check.
        optionScr = (Options) transform.parent.gameObject.GetComponent(typeof(Options));
    }

    // Use this for initialization
    public virtual void Start()
    {
        // This runs in Start, not Awake, so that optionScr from Awake is already set when Active
        // reports to Options.
        if (startActive)
            Active();
    }

    // Update is called once per frame
    public virtual void Update()
    {
        // Fire1 is global, so every switch in the scene records its start position on each press,
        // not only the one touched.
        if (Input.GetButtonDown("Fire1"))
        {
            this.startButtonX = Switch.localPosition.x;
            // Reset on every press. It becomes true only once the knob has crossed local x = 0
            // during this press.
            this.crossedMiddle = false;
        }

        // CASO ESTEJA PRESSIONANDO O BOTAO
        if (Input.GetButton("Fire1"))
        {
            ray = Camera.main.ScreenPointToRay(Input.mousePosition);

            // DETECTANDO ALVO
            if (Physics.Raycast(ray, out hit))
            {
                // Matched by name, so switches sharing a name all follow the same drag.
                if (hit.transform.name == transform.name)
                {
                    // MOVENDO BOTAO
                    Switch.position = new Vector3(hit.point.x,
                        Switch.position.y, Switch.position.z);
                }

                // DETECTANDO MOVIMENTO
                if (
                    (startButtonX < 0 && Switch.localPosition.x > 0)
                    ||
                    (startButtonX > 0 && Switch.localPosition.x < 0))
                    this.crossedMiddle = true;

                // CASO ESTEJA FORA DOS LIMITES
                if (Switch.localPosition.x > positionActive)
                {
                    Switch.localPosition = new Vector3(positionActive,
                        Switch.localPosition.y, Switch.localPosition.z);
                }

                // The clamps assume positionDesactive < 0 < positionActive, since the side of zero
                // decides the state.
                if (Switch.localPosition.x < positionDesactive)
                {
                    Switch.localPosition = new Vector3(positionDesactive,
                        Switch.localPosition.y, Switch.localPosition.z);
                }
            }
        }

        // CASO SOLTE O BOTÃO
        if (Input.GetButtonUp("Fire1"))
        {
            // MOVENDO COMO UM DRAG AND DROP
            if (this.crossedMiddle)
            {
                // After a drag, the side of zero where the knob ends decides the state. Exactly 0
                // counts as off.
                if (Switch.localPosition.x > 0)
                {
                    Switch.localPosition = new Vector3(positionActive,
                        Switch.localPosition.y, Switch.localPosition.z);

                    Active();
                }
                else
                {
                    Switch.localPosition = new Vector3(positionDesactive,
                        Switch.localPosition.y, Switch.localPosition.z);

                    Desactive();
                }
            }

            // SO CLICANDO COMO UM NORMAL
            else
            {
                ray = Camera.main.ScreenPointToRay(Input.mousePosition);

                // DETECTANDO ALVO
                if (Physics.Raycast(ray, out hit) && hit.transform.name == transform.name)
                {
                    // A tap flips the state from the side the knob started on. A start of exactly
                    // 0 turns it off.
                    if (startButtonX < 0)
                    {
                        Switch.localPosition = new Vector3(positionActive,
                            Switch.localPosition.y, Switch.localPosition.z);

                        Active();
                    }
                    else
                    {
                        Switch.localPosition = new Vector3(positionDesactive,
                            Switch.localPosition.y, Switch.localPosition.z);

                        Desactive();
                    }
                }
                // Released off the switch: the knob goes back to where the press found it.
                else
                {
                    Switch.localPosition = new Vector3(startButtonX,
                        Switch.localPosition.y, Switch.localPosition.z);
                }
            }
        }
    }
}
