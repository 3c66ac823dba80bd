/*
 * Makes a falling block stick to whatever it lands on. When it touches the controller, or an
 * attached block while level enough, high enough and centred over it, DisablePhysics snaps its
 * rotation to a quarter turn and seats it on top. It then makes the block kinematic, plays a
 * squash tween and broadcasts hit-effect, attachment, accuracy and sound messages. CheckCollision
 * runs on both collision enter and stay until _collisionCheck latches after the first snap, and a
 * landing that fails the checks only frees the rotation. The supporting block gets UpLinked, which
 * disables its colliders, and the new block gets BottomLinked so the next one can land on it.
 */
using DG.Tweening;
using UnityEngine;

public class Block : MessageListener
{
    private const float MoveBaseTime = 40f;

    /// <summary>
    /// Latches true at the end of DisablePhysics; after that CheckCollision returns at once, so a
    /// block snaps only once even though enter and stay both call it.
    /// </summary>
    private bool _collisionCheck = false;
    /// <summary>
    /// World x recorded when the block snaps; MoveX overwrites it with the shifted local x.
    /// </summary>
    private float _targetPosX;
    /// <summary>
    /// Scale captured at snap time; Shake tweens relative to it and ends back on it.
    /// </summary>
    private Vector3 _originScale;
    /// <summary>
    /// Set once another block has landed on top; CheckCollision refuses to land on a block that has
    /// it.
    /// </summary>
    private bool _upLinked;
    /// <summary>
    /// Set when this block has attached; only attached blocks can be landed on.
    /// </summary>
    private bool _bottomLinked;
    private float _baseTime = 20f;
    private bool _moveXAni;
    private Vector3 _movePos;
    /// <summary>
    /// Every BoxCollider2D on this object, gathered in Awake; DisablePhysics skips index 0 when
    /// pruning overlapping colliders.
    /// </summary>
    private BoxCollider2D[] _colliderList;

    public bool UpLinked
    {
        get
        {
            return _upLinked;
        }

        set
        {
            // Setting true disables every collider on the block; setting false leaves the
            // colliders as they are.
            if (true == value)
            {
                for (int i = 0; i < _colliderList.Length; ++i)
                {
                    _colliderList[i].enabled = false;
                }
            }
            _upLinked = value;
        }
    }

    public bool BottomLinked
    {
        get
        {
            return _bottomLinked;
        }
    }

    public float TargetPosX
    {
        get
        {
            return _targetPosX;
        }
    }

    private void Awake()
    {
        _colliderList = GetComponents<BoxCollider2D>();
    }

    private void OnCollisionStay2D(Collision2D collision)
    {
        CheckCollision(collision);
    }

    private void OnCollisionEnter2D(Collision2D collision)
    {
        CheckCollision(collision);
    }

    private void CheckCollision(Collision2D collision)
    {
        if (_collisionCheck)
        {
            return;
        }

        if (collision.gameObject.CompareTag(Tag.Block))
        {
            Block block = collision.gameObject.GetComponent<Block>();

            // Only a block that is already attached and has nothing on top yet can receive this
            // one.
            if (false == block.UpLinked && true == block.BottomLinked)
            {
                // The absolute z angle is reduced by the first threshold it exceeds, so near-level
                // or near-quarter-turn tilts become small: 355 gives 5 and 95 gives 15, while 30
                // and 45 stay unchanged and fail the 0 to 20 test below.
                float zAngle = Mathf.Abs(transform.localEulerAngles.z);

                if (350f < zAngle)
                {
                    zAngle -= 350f;
                }
                else if (260f < zAngle)
                {
                    zAngle -= 260f;
                }
                else if (170f < zAngle)
                {
                    zAngle -= 170f;
                }
                else if (80f < zAngle)
                {
                    zAngle -= 80f;
                }

                // This block's centre must sit above the lower block's centre plus a third of its
                // collider height, so contacts from the side low down do not count as landing.
                var blockHeight = block.transform.position.y + (collision.gameObject.GetComponent<BoxCollider2D>().bounds.size.y / 3f);

                if (-0.01f <= zAngle && 20.01f >= zAngle && this.transform.position.y > blockHeight)
                {
                    // This block's centre must lie strictly within the contacted collider's half
                    // width around the other object's x; a width of 2 at x 0 accepts centres
                    // between -1 and 1.
                    float colliderXSize = collision.collider.bounds.size.x / 2;
                    float colliderPosX = collision.transform.position.x;

                    if (colliderPosX - colliderXSize < transform.position.x
                        && colliderPosX + colliderXSize > transform.position.x)
                    {
                        DisablePhysics(collision);

                        // The lower block is marked only when this block ends up above its centre,
                        // which also disables the lower block's colliders through the UpLinked
                        // setter.
                        if (transform.position.y > block.transform.position.y)
                        {
                            block.UpLinked = true;
                        }
                    }
                    else
                    {
                        // An off-centre landing frees rotation so physics can tip the block
                        // instead of snapping it.
                        transform.GetComponent<Rigidbody2D>().freezeRotation = false;
                    }
                }
                else
                {
                    transform.GetComponent<Rigidbody2D>().freezeRotation = false;
                }
            }
        }
        else if (collision.gameObject.CompareTag(Tag.Controller))
        {
            // Landing on the controller snaps with no angle, height or centring checks.
            DisablePhysics(collision);
        }
    }

    private void DisablePhysics(Collision2D collision)
    {
        // Snaps to the nearest quarter turn; rotationChecker records a sideways result (90 or
        // 270), which later keeps every collider enabled.
        float zAngle = transform.rotation.eulerAngles.z;
        bool rotationChecker = false;

        if (0 < zAngle)
        {
            while (360f <= zAngle)
            {
                zAngle -= 360;
            }

            // For a positive angle below 360 the nearest quarter turn wins: 100 becomes 90 and
            // counts as sideways, 200 becomes 180, and 330 becomes 0.
            if(45f >= zAngle)
            {
                transform.rotation = Quaternion.identity;
            }
            else if(135f >= zAngle)
            {
                rotationChecker = true;
                transform.rotation = Quaternion.Euler(0, 0, 90f);
            }
            else if(225f >= zAngle)
            {
                transform.rotation = Quaternion.Euler(0, 0, 180f);
            }
            else if(315f >= zAngle)
            {
                rotationChecker = true;
                transform.rotation = Quaternion.Euler(0, 0, 270f);
            }
            else
            {
                transform.rotation = Quaternion.identity;
            }
        }
        else
        {
            while (-360f >= zAngle)
            {
                zAngle += 360;
            }

            if(-45f <= zAngle)
            {
                transform.rotation = Quaternion.identity;
            }
            else if (-135f <= zAngle)
            {
                rotationChecker = true;
                transform.rotation = Quaternion.Euler(0, 0, -90);
            }
            else if (-225f >= zAngle)
            {
                transform.rotation = Quaternion.Euler(0, 0, -180f);
            }
            else if (-315f >= zAngle)
            {
                rotationChecker = true;
                transform.rotation = Quaternion.Euler(0, 0, -270f);
            }
            else
            {
                transform.rotation = Quaternion.identity;
            }
        }

        // Seats this collider's bottom on the other collider's top: with the other at y 2 and
        // height 1, and this block 0.6 high, y becomes 2 + 0.5 + 0.3 = 2.8.
        Vector3 position = transform.position;
        position.y = collision.transform.position.y
            + (collision.gameObject.GetComponent<BoxCollider2D>().bounds.size.y / 2)
            + (gameObject.GetComponent<BoxCollider2D>().bounds.size.y / 2);
        transform.position = position;

        // The hit effect goes at the block's bottom edge, where it meets the object below.
        Vector3 hitEffectPos = transform.position;
        hitEffectPos.y -= gameObject.GetComponent<BoxCollider2D>().bounds.size.y / 2;
        SendMsg(MessageID.Call_Effect_Hit, hitEffectPos);

        // Kinematic with zeroed velocities stops gravity and collisions from moving the block
        // after it snaps.
        var body = gameObject.GetComponent<Rigidbody2D>();
        body.bodyType = RigidbodyType2D.Kinematic;
        body.velocity = Vector3.zero;
        body.angularVelocity = 0f;

        // Recorded after the snap and before Shake, so the shake baseline is the final pose and
        // scale.
        _movePos = transform.position;
        _targetPosX = transform.position.x;
        _originScale = transform.localScale;
        _moveXAni = true;

        Shake();

        // ControlBar reads this message's sender as the Block, while Character and
        // BlockCameraTarget read the data as its Transform.
        SendMsg(MessageID.Event_Attached_Block, transform);

        MessageData_BlockAccuracy messageData = new MessageData_BlockAccuracy();
        // Accuracy is the horizontal distance between the two centres, 0 for a perfect stack;
        // centres at 1.2 and 1.5 give 0.3.
        messageData.Accuracy = Mathf.Abs(collision.transform.position.x - transform.position.x);
        messageData.BlockPosition = transform.position;
        messageData.BlockHeight = gameObject.GetComponent<BoxCollider2D>().bounds.size.y;
        SendMsg(MessageID.Event_Attached_Block_Accuracy, messageData);

        _bottomLinked = true;
        _collisionCheck = true;

        SendMsg(MessageID.Audio_PlayFX, Audio.FX_Hit);

        // For an upright or flipped snap, each extra collider (index 1 and up) whose bounds
        // overlap the collider landed on is turned off.
        if(false == rotationChecker && 1 < _colliderList.Length)
        {
            for(int i = 1; i < _colliderList.Length; ++i)
            {
                if(true == collision.collider.bounds.Intersects(_colliderList[i].bounds))
                {
                    _colliderList[i].enabled = false;
                }
            }
        }
    }

    /// <summary>
    /// Squash and stretch in three 0.08 second steps, 0.24 seconds total: widen x by 10%, then x at
    /// 90% with y at 105%, then back to the original scale, each step with z scale 0.
    /// </summary>
    private void Shake()
    {
        transform.DOScale(new Vector3(_originScale.x * 1.1f, _originScale.y * 1f, 0), 0.08f).SetEase(Ease.OutQuad).OnComplete(() =>
        {
            transform.DOScale(new Vector3(_originScale.x * 0.9f, _originScale.y * 1.05f, 0), 0.08f).SetEase(Ease.InQuad).OnComplete(() =>
            {
                transform.DOScale(new Vector3(_originScale.x * 1f, _originScale.y * 1f, 0), 0.08f).SetEase(Ease.OutQuad);
            });
        });
    }

    private void FixedUpdate()
    {
    }

    /// <summary>
    /// Shifts local x at once by moveValue and stores the new local x as the target.
    /// </summary>
    public void MoveX(float moveValue, float delay)
    {
        Vector3 movePos = transform.localPosition;
        movePos.x += moveValue;
        transform.localPosition = movePos;
        _targetPosX = movePos.x;
    }
}
