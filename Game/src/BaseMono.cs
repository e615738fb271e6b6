/// <summary>
/// Base of the tank's entities. They are plain objects, not components: World creates them with
/// new, fills in their own gameObject and transform, and calls Start once and Update each frame.
/// </summary>
public class BaseMono
{
    protected World world;

    public BaseMono(World world)
    {
        this.world = world;
    }

    public virtual void Awake() { }
    public virtual void Start() { }
    public virtual void Update() { }
    public virtual void FixedUpdate() { }
    public virtual void OnDestory() { }
    public virtual void OnEnable() { }
    public virtual void OnDisable() { }
}
