/*
 * Moves and steers the player's car. Awake finds the wheel's screen position, stores the start
 * position and applies the selected car's sprites. Update springs the wheel back upright when
 * untouched. While alive, it reads touch to turn the wheel, accelerates toward maxSpeed1 and later
 * maxSpeed2, turns by rotAngle and moves along the car's up vector. isReady is set on Started and
 * gates car steering; GameMgr.Die clears isAlive.
 */
using UnityEngine;
using UnityEngine.UI;

public class CharacterManager : SingletonMonoBehaviour<CharacterManager>
{
    public bool isAlive;
    public bool isReady;
    public float currentSpeed;
    [Header("Car, light, shadow sprites ---------------------------")]
    public Transform charAnim;
    public Vector2 lastVector;
    public Vector2 currentVector;
    public Vector3 startPos;
    public SpriteRenderer carImgSprite;
    public SpriteRenderer carShadowSprite;
    public SpriteRenderer carLightSprite;
    public Vector2 wheelPos;
    public float rotAngle;
    public Image steeringWheelImg;
    public Image steeringWheelIcon;
    public Image selectCharBtnCarIcon;
    public bool instructionHide;
    public bool isTouching;
    public int firstTouch;
    public float shadowOffset;
    public int lastGemCollected;
    public Animator wheelIconAnim;
    public Sprite[] carLightSprites;
    public bool protectMode;
    public bool protectModeWarning;
    public int collideCount;
    public bool slowedDown;
    public bool justCollided;
    public int currentCharacter;
    public int gem;
    [Header("Particles ---------------------------")]
    public ParticleSystem dieParticle;
    public ParticleSystem smokeParticle;
    public TrailRenderer trailRenderer;
    public Animator explodeCircleAnim;
    [Header("Speed ---------------------------")]
    public float minSpeed;
    public float maxSpeed1;
    public float maxSpeed2;
    public float speedStep1;
    public float speedStep2;
    public float timeToStartSpeedUp;
    [Header("Control ---------------------------")]
    public RectTransform wheelRect;
    public float angleMultiplier;
    public float rotateLerpSpeed;
    public float maxAngle;
    public float maxAngleWhenRelease;
    public float wheelReturnLerpSpeed;
    public Collider2D carCollider;
    public Rigidbody2D carRigidBody2D;
    public Transform steeringWheelTransform;
    [Header("Protect Mode ---------------------------")]
    public float protectTime;
    private float protectModeTimer;
    public ParticleSystem crashParticle;
    public Animator shieldAnim;
    public float protectModeSpeedMultiplier;
    public float protectModeSpeedUpTime;
    private float speedUpTimer;
    public float angleToFixDirection;
    public float fixAngle;
    public GameObject wrongWayObj;
    public Collider2D wrongWayLeftCollider;
    public Collider2D wrongWayRightCollider;
    private float driveTime;
    [SerializeField]
    private GameObject tutorialObj;
    [SerializeField]
    private ShopManager shop;

    private void Awake()
    {
        AudioManager.Instance.Shot("startGame");
        // Converts wheelRect's anchored y from a 1920-high reference to screen pixels around the
        // centre; e.g. 1080x1920 with y -600 gives (540, 360).
        wheelPos = Screen.width * 0.5f * Vector2.right + (960f + wheelRect.anchoredPosition.y) / 1920f * Screen.height * Vector2.up;
        startPos = charAnim.position;
        isAlive = true;
        CharacterInfo();
    }

    private void CharacterInfo()
    {
        string currentCar = GameDataMgr.CarSelect;
        // Find returns null when no car matches the saved id, and the existing sprites then stay.
        Car temp = shop.ListCar.Find(x => x.IDCar == currentCar);
        if (temp != null)
        {
            carImgSprite.sprite = temp.ImageCar;
            steeringWheelImg.sprite = temp.ImageVolang;
        }
    }

    private void Update()
    {
        if (!isTouching)
        {
            // Angles of 180 or more ease toward 360 and smaller ones toward 0, so the wheel
            // returns the short way; e.g. 350 heads to 360.
            if (steeringWheelTransform.eulerAngles.z >= 180)
            {
                steeringWheelTransform.eulerAngles = Vector3.Lerp(steeringWheelTransform.eulerAngles, Vector3.forward * 360, wheelReturnLerpSpeed * Time.deltaTime);
            }
            else
            {
                steeringWheelTransform.eulerAngles = Vector3.Lerp(steeringWheelTransform.eulerAngles, Vector3.zero, wheelReturnLerpSpeed * Time.deltaTime);
            }
        }
        if (isAlive)
        {
            if (protectMode)
            {
                // protectModeTimer builds up only while both protectMode and justCollided are set.
                if (justCollided)
                {
                    protectModeTimer += Time.deltaTime;
                }
            }
            CheckTouch();
            if (isReady && !instructionHide)
                instructionHide = true;
            // Speed rises by speedStep1 per second below maxSpeed1. After timeToStartSpeedUp
            // seconds of driving, it also rises by speedStep2 below maxSpeed2. The check comes
            // before the add, so one frame can overshoot a cap.
            if (currentSpeed < maxSpeed1)
                currentSpeed += Time.deltaTime * speedStep1;
            driveTime += Time.deltaTime;
            if (driveTime >= timeToStartSpeedUp)
                if (currentSpeed < maxSpeed2)
                    currentSpeed += Time.deltaTime * speedStep2;
            // Turns the car by a share of rotAngle, then decays rotAngle toward zero, so each
            // steering input fades over later frames.
            charAnim.transform.Rotate(0, 0, rotAngle * rotateLerpSpeed * Time.deltaTime);
            rotAngle = Mathf.Lerp(rotAngle, 0, rotateLerpSpeed * Time.deltaTime);
            charAnim.transform.position += currentSpeed * charAnim.transform.up * Time.deltaTime;
        }
    }

    private void CheckTouch()
    {
        // Runs while finger 0 is held and on the frame it lifts; the began frame only records the
        // starting vector from the wheel centre.
        if (TouchMgr.IsDown(0) || TouchMgr.IsUpBegan(0))
        {
            isTouching = true;
            if (!TouchMgr.IsDownBegan(0))
            {
                currentVector = TouchMgr.GetPos(0) - wheelPos;
                // Signed angle between the previous and current touch vectors around the wheel;
                // e.g. (100,0) to (0,100) gives cross z > 0, so +90.
                Vector3 cross = Vector3.Cross(lastVector, currentVector);
                float angle = Vector2.Angle(lastVector, currentVector);
                if (cross.z < 0)
                    angle = -angle;
                // The wheel graphic turns only after a began frame has set lastVector from a
                // touch.
                if (firstTouch > 0)
                    steeringWheelTransform.Rotate(0, 0, angle);
                if (isReady)
                {
                    tutorialObj.SetActive(false);
                    rotAngle += angle * angleMultiplier;
                    // Clamps to maxAngle while the finger is held, and to maxAngleWhenRelease on
                    // the frame it lifts.
                    if (!TouchMgr.IsUpBegan(0))
                        rotAngle = Mathf.Clamp(rotAngle, -maxAngle, maxAngle);
                    else
                        rotAngle = Mathf.Clamp(rotAngle, -maxAngleWhenRelease, maxAngleWhenRelease);
                }
                lastVector = currentVector;
                if (TouchMgr.IsUpBegan(0))
                {
                    isTouching = false;
                    // Replaces z with (z + 360) % 360, keeping it in 0–360 for Update's 180 test.
                    steeringWheelTransform.eulerAngles += (-steeringWheelTransform.eulerAngles.z + (steeringWheelTransform.eulerAngles.z + 360) % 360) * Vector3.forward;
                }
            }
            else
            {
                lastVector = TouchMgr.GetPos(0) - wheelPos;
                firstTouch++;
            }
        }
    }
}
