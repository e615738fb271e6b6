/*
 * Turns player input into tank actions each frame. A left click that is not over UI and lies
 * inside the play bounds shoots the boss when any boss exists. Otherwise the click collects a coin
 * at that point, or drops food there if no coin is hit. While auto-feed is on, food is also
 * dropped at a random point every defaultDeltaTime seconds.
 */
using UnityEngine;

public class PlayerEntity : BaseMono
{
    public Avatar avatar;
    public Camera camera;

    /// <summary>
    /// Region where auto-feed drops food; it lies inside the click bounds below.
    /// </summary>
    public float xMin = -4.15f;
    public float xMax = 3.271f;
    public float yMin = 1.426f;
    public float yMax = 2.072f;
    /// <summary>
    /// Click bounds in world units; CheckIsOutOfScreen rejects points outside them.
    /// </summary>
    private float minX = -4.23f;
    private float maxX = 3.38f;
    private float minY = -0.67f;
    private float maxY = 2.88f;

    public float defaultDeltaTime = 10f;
    public float deltaTime = 10f;
    public bool isBossMode = true;

    public PlayerEntity(World world) : base(world)
    {
    }

    public override void Awake()
    {
    }

    public override void Start()
    {

    }

    public void BeatTheBoss()
    {
    }

    /// <summary>
    /// 检查是否超出屏幕
    /// </summary>
    public bool CheckIsOutOfScreen(Vector3 pos)
    {
        // Bounds are inclusive, so a point exactly on an edge counts as inside.
        if (pos.x < minX || pos.x > maxX || pos.y < minY || pos.y > maxY)
        {
            return true;
        }
        return false;
    }

    public override void Update()
    {
        if (world.isAutoFeed)
        {
            deltaTime -= Time.deltaTime;
            if (deltaTime < 0f)
            {
                deltaTime = defaultDeltaTime;
                AutoFeed();
            }
        }

        if (Input.GetMouseButtonDown(0))
        {
            // Clicks over any UI element are ignored, so pressing a button does not also feed or
            // shoot.
            if (UnityEngine.EventSystems.EventSystem.current.IsPointerOverGameObject())
            {
                return;
            }
            Vector3 pos = camera.ScreenToWorldPoint(Input.mousePosition);
            if (CheckIsOutOfScreen(pos))
            {
                return;
            }

            // Recomputed on every click from the boss pool, so the public default is replaced at
            // the first click.
            isBossMode = world.bossEntityPool.Count == 0 ? false : true;
            if (isBossMode)
            {
                world.ShootBoss(new Vector3(pos.x, pos.y, 0f));
            }
            else
            {
                if (!world.CheckHitCoin(pos))
                {
                    world.UseFood(pos);
                }
            }

        }
    }
    public void AutoFeed()
    {
        // The float overload of Random.Range can return either end of the range.
        float randomX = UnityEngine.Random.Range(xMin, xMax);
        float randomY = UnityEngine.Random.Range(yMin, yMax);
        Vector3 pos = new Vector3(randomX, randomY, 0f);
        world.UseFood(pos);
    }
    public override void FixedUpdate()
    {
    }

    public override void OnDestory()
    {
    }

    public override void OnDisable()
    {
    }

    public override void OnEnable()
    {
    }

}
