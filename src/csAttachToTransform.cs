using UnityEngine;

/// <summary>
/// Makes this object follow a target's position and rotation, either directly or through a
/// Rigidbody.
/// </summary>
public class csAttachToTransform : csComponent
{
    /// <summary>
    /// The _target.
    /// </summary>
    public Transform _target;
    
    /// <summary>
    /// The _transform.
    /// </summary>
    private Transform _transform;
    
    /// <summary>
    /// The _rigidbody.
    /// </summary>
    private Rigidbody _rigidbody;
    
    /// <summary>
    /// If <c>true</c>, _rigidbody movement is used.
    /// </summary>
    public bool _useRigidbodyMovement;
    
    /// <summary>
    /// The _displacement.
    /// </summary>
    public Vector3 _displacement = Vector3.zero;
    
    /// <summary>
    /// The _desired position.
    /// </summary>
    private Vector3 _desiredPosition = Vector3.zero;
    
    /// <summary>
    /// The _desired rotation.
    /// </summary>
    private Quaternion _desiredRotation = Quaternion.identity;
    
    /// <summary>
    /// If <c>true</c>, this can change position.
    /// </summary>
    public bool _canChangePosition = true;
    
    /// <summary>
    /// If <c>true</c>, this can change _rotation.
    /// </summary>
    public bool _canChangeRotation = true;
    
    /// <summary>
    /// If <c>true</c> smooth movement is used.
    /// </summary>
    public bool _useSmoothMovement = true;
    
    /// <summary>
    /// Smoothing speed for the position.
    /// </summary>
    public float _smoothPositionDelta = 10f;
    
    /// <summary>
    /// Smoothing speed for the rotation.
    /// </summary>
    public float _smoothRotationDelta = 10f;
    
    /// <summary>
    /// Executed before the first frame.
    /// </summary>
    protected void Start()
    {
        Initialize();
    }
    
    /// <summary>
    /// Initialize this instance.
    /// </summary>
    protected void Initialize()
    {
        this._transform = this.transform;
        this._rigidbody = this.GetComponent<Rigidbody>();
    }
    
    /// <summary>
    /// Executed every frame.
    /// </summary>
    protected void Update()
    {
        // Without a target the last desired pose is kept. Before any target it is the origin with
        // no rotation, and the object still moves toward it.
        if(this._transform && this._target)
        {
            // The offset is in the target's local space, so it turns and scales with the target.
            this._desiredPosition = this._target.TransformPoint(this._displacement);
            this._desiredRotation = this._target.rotation;   
        
        }

        if(!this._useRigidbodyMovement)
        {
            this.SmoothTransform();
        }
        else
        {
            this.SmoothRigidbody();
        }
    }
    
    /// <summary>
    /// Smooth this instance.
    /// </summary>
    protected void SmoothTransform()
    {
        if(this._transform)
        {
            if(this._canChangePosition)
            {
                // Frame-rate dependent easing: with delta 10 and a 0.016 s frame, each step covers
                // 16% of the gap. A factor of 1 or more snaps, since Lerp clamps.
                this._transform.position = this._useSmoothMovement ? 
                    Vector3.Lerp(this._transform.position, this._desiredPosition, this._smoothPositionDelta * Time.deltaTime)
                    : this._desiredPosition;
            }
            
            if(this._canChangeRotation)
            {
                this._transform.rotation = this._useSmoothMovement ? 
                    Quaternion.Lerp(this._transform.rotation, this._desiredRotation, this._smoothRotationDelta * Time.deltaTime)
                        : this._desiredRotation;
            }
        }
    }
    
    /// <summary>
    /// Smooths the _rigidbody.
    /// </summary>
    protected void SmoothRigidbody()
    {
        // Does nothing when Initialize found no Rigidbody.
        if(this._rigidbody)
        {
            if(this._canChangePosition)
            {
                // MovePosition and MoveRotation move the body through physics instead of
                // teleporting it.
                this._rigidbody.MovePosition(this._useSmoothMovement ? 
                    Vector3.Lerp(this._rigidbody.position, this._desiredPosition, this._smoothPositionDelta * Time.deltaTime)
                    : this._desiredPosition);
            }
            
            if(this._canChangeRotation)
            {
                this._rigidbody.MoveRotation(this._useSmoothMovement ? 
                    Quaternion.Lerp(this._rigidbody.rotation, this._desiredRotation, this._smoothRotationDelta * Time.deltaTime)
                    : this._desiredRotation);
            }
        }
    }
}
