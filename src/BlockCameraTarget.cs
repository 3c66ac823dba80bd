/*
 * Follows the stack's height: on each Event_Attached_Block it moves its own y to the attached
 * block's world y, keeping its x and z, so whatever tracks this object rises with each new block.
 */
using UnityEngine;

public class BlockCameraTarget : MessageListener
{
    protected override void AwakeImpl()
    {
        base.AwakeImpl();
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
                Transform blockTransform = data as Transform;
                Vector3 position = transform.position;
                position.y = blockTransform.position.y;
                transform.position = position;
                break;
        }
    }
}
