/*
 * On Call_GachaStart it plays its Animation and sends Event_GachaAnimation_Start. Update then
 * polls until the animation stops, sends Event_GachaAnimation_End once, and rewinds the object to
 * the first frame.
 */
using UnityEngine;

public class GachaMachine : MessageListener
{
    private Animation _animation;
    private bool _animationPlayCheck;

    protected override void AwakeImpl()
    {
        base.AwakeImpl();

        _animation = GetComponent<Animation>();
    }

    protected override void AddMessageListener()
    {
        base.AddMessageListener();

        AddListener(MessageID.Call_GachaStart);
    }

    protected override void OnMessage(MessageID msgID, object sender, object data)
    {
        base.OnMessage(msgID, sender, data);

        switch (msgID)
        {
            case MessageID.Call_GachaStart:
                _animation.Play();
                _animationPlayCheck = true;
                SendMsg(MessageID.Event_GachaAnimation_Start, null);
                break;
        }
    }

    private void Update()
    {
        // The flag makes the end message fire once per start rather than on every idle frame.
        if (_animationPlayCheck && false == _animation.isPlaying)
        {
            SendMsg(MessageID.Event_GachaAnimation_End, null);
            // Samples the default clip at time 0 to put the object back in its opening pose.
            _animation.clip.SampleAnimation(gameObject, 0);
            _animationPlayCheck = false;
        }
    }
}
