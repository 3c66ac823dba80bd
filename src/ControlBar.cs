/*
 * A bar the player drags horizontally that carries the block stack. Game-state messages toggle
 * _enable. While disabled, a click after Call_GameContinueReady sends Call_GameContinueStart and
 * falls through to the drag code on that same frame. While dragging, the bar's x follows the
 * pointer's world x every frame. Each attached block is reparented under the bar so the stack
 * moves with it.
 */
using System.Collections.Generic;
using UnityEngine;

public class ControlBar : MessageListener
{
    public Camera MainCamera;
    public Transform BlockParent;

    private bool _move;
    private bool _continueReady;
    private bool _enable;
    private float _prePosX;
    /// <summary>
    /// Attached blocks in attachment order.
    /// </summary>
    private List<Block> _blockList = new List<Block>();

    protected override void AddMessageListener()
    {
        base.AddMessageListener();

        AddListener(MessageID.Call_GameStart);
        AddListener(MessageID.Call_GameRestart);
        AddListener(MessageID.Call_GameContinueStart);
        AddListener(MessageID.Call_GameOver);
        AddListener(MessageID.Call_GameContinue);
        AddListener(MessageID.Event_Attached_Block);
        AddListener(MessageID.Call_GameContinueReady);
    }

    protected override void OnMessage(MessageID msgID, object sender, object data)
    {
        base.OnMessage(msgID, sender, data);

        switch (msgID)
        {
            case MessageID.Call_GameStart:
            case MessageID.Call_GameContinueStart:
            case MessageID.Call_GameRestart:
                _enable = true;
                break;
            case MessageID.Call_GameContinue:
            case MessageID.Call_GameOver:
                _enable = false;
                break;
            case MessageID.Event_Attached_Block:
                // The sender of Event_Attached_Block is expected to be the attached Block.
                Block block = sender as Block;
                _blockList.Add(block);
                
                if (2 <= _blockList.Count)
                {
                    // The previous newest block becomes a trigger, so only the latest block stays
                    // solid; with three blocks, index 1 is switched when the third arrives.
                    _blockList[_blockList.Count - 2].GetComponent<BoxCollider2D>().isTrigger = true;
                }

                // Parenting under the bar makes dragging move the whole stack.
                block.transform.SetParent(transform);
                break;
            case MessageID.Call_GameContinueReady:
                _continueReady = true;
                break;
        }
    }

    private void OnCollisionEnter2D(Collision2D collision)
    {
        // The first block to hit the bar goes under BlockParent, and the bar's own collider then
        // becomes a trigger so it takes no further physical hits.
        collision.gameObject.GetComponent<Block>().transform.SetParent(BlockParent);
        GetComponent<BoxCollider2D>().isTrigger = true;
    }

    private void Update()
    {
        // Disabled: return early unless a continue click arrives in the ready state.
        if(false == _enable)
        {
            if (true == _continueReady)
            {
                if (true == Input.GetMouseButtonDown(0))
                {
                    SendMsg(MessageID.Call_GameContinueStart, null);
                    _continueReady = false;
                }
                else
                {
                    return;
                }
            }
            else
            {
                return;
            }
        }
        
        // _move is set by a press on an earlier frame, so following starts the frame after the
        // press and stops on release.
        if (true == _move)
        {
            Vector3 pos = MainCamera.ScreenToWorldPoint(Input.mousePosition);

            Vector3 movePosition = transform.position;
            movePosition.x = pos.x;
            transform.position = movePosition;

            _prePosX = pos.x;
        }

        if(Input.GetMouseButtonDown(0))
        {
            _move = true;

            Vector3 pos = MainCamera.ScreenToWorldPoint(Input.mousePosition);
            _prePosX = pos.x;
        }

        if (Input.GetMouseButtonUp(0))
        {
            _move = false;
        }
    }

    private void MoveBlocks(float moveValue)
    {
        for(int i = 0; i < _blockList.Count; ++i)
        {
            _blockList[i].MoveX(moveValue, i);
        }
    }
}
