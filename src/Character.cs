/*
 * Moves a separate MoveCharacter transform up and down to follow a block that enters this object's
 * trigger, keeping it 0.4 below the block's bottom edge. Tracking runs in FixedUpdate and is
 * clamped so the character never goes below its starting local y. Any block attachment stops the
 * tracking, and the first attachment also resets the character to that starting height.
 */
using UnityEngine;

public class Character : MessageListener
{
    public Transform MoveCharacter;

    private Animator _animator;
    private Transform _checkBlock;
    /// <summary>
    /// Half the tracked block's collider height, used to find its bottom edge.
    /// </summary>
    private float _checkHeight;
    private bool _firstBlock;
    private float _originPosY;

    protected override void AwakeImpl()
    {
        base.AwakeImpl();

        _animator = GetComponent<Animator>();
        _originPosY = MoveCharacter.localPosition.y;
    }

    protected override void AddMessageListener()
    {
        base.AddMessageListener();

        AddListener(MessageID.Event_Attached_Block);
    }

    protected override void OnMessage(MessageID msgID, object sender, object data)
    {
        base.OnMessage(msgID, sender, data);

        switch (msgID)
        {
            case MessageID.Event_Attached_Block:
                // Clearing the tracked block ends the following done in FixedUpdate.
                _checkBlock = null;

                if(false == _firstBlock)
                {
                    Vector3 movePos = MoveCharacter.localPosition;
                    movePos.y = _originPosY;
                    MoveCharacter.localPosition = movePos;
                    _firstBlock = true;
                }
                break;
        }
    }

    private void OnTriggerEnter2D(Collider2D collider)
    {
        if(collider.CompareTag(Tag.Block))
        {
            _checkBlock = collider.transform;
            _checkHeight = collider.GetComponent<Collider2D>().bounds.size.y / 2f;

            float posY = collider.transform.position.y - _checkHeight;
            Vector3 movePos = MoveCharacter.localPosition;
            // Example: a block at y 5 with height 1 gives 5 - 0.5 - 0.4 = 4.1; this first
            // placement is not clamped to the starting height.
            movePos.y = posY - 0.4f;
            MoveCharacter.localPosition = movePos;

            // The trigger turns itself off, so only the first block to enter is tracked.
            GetComponent<Collider2D>().enabled = false;

            _animator.SetTrigger("Jump");

            Debug.Log("Enter:" + movePos);
        }
    }

    private void FixedUpdate()
    {
        if(null != _checkBlock)
        {
            float posY = _checkBlock.transform.position.y - _checkHeight;
            Vector3 movePos = MoveCharacter.localPosition;
            movePos.y = posY - 0.4f;

            // Clamp: the character never drops below its starting local y.
            if(_originPosY > movePos.y)
            {
                movePos.y = _originPosY;
            }
            MoveCharacter.localPosition = movePos;
        }
    }
}
