using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Runs the play loop from the GameOver trigger zone under the bar: drops blocks, scores each
/// landing and chains perfect ones into combos, and ends the game when a block falls into the zone.
/// </summary>
public class GameController : MessageListener
{
    private const int LandingScore = 10;
    private const float PerfectAccuracy = 0.1f;

    public Object BlockObject;
    public Camera MainCamera;
    public ControlBar ControlBar;
    public Transform BlockCameraTarget;
    public GameObject ResultWindow;

    private List<GameObject> _blockList = new List<GameObject>();
    private float _cameraTargetY;
    private bool _playing;
    private int _score;
    private int _combo;

    protected override void AwakeImpl()
    {
        base.AwakeImpl();

        _cameraTargetY = BlockCameraTarget.position.y;
    }

    protected override void AddMessageListener()
    {
        base.AddMessageListener();

        AddListener(MessageID.Call_GameStart);
        AddListener(MessageID.Call_GameRestart);
        AddListener(MessageID.Call_GameContinueStart);
        AddListener(MessageID.Call_Show_MainWindow);
        AddListener(MessageID.Event_Attached_Block_Accuracy);
    }

    protected override void OnMessage(MessageID msgID, object sender, object data)
    {
        base.OnMessage(msgID, sender, data);

        switch (msgID)
        {
            case MessageID.Call_GameRestart:
                // A restart is a new game as from the main window: the score and the pause button
                // come back with Call_GameStart.
                SendMsg(MessageID.Call_GameStart, null);
                break;
            case MessageID.Call_GameStart:
                ClearGame();
                _score = 0;
                _combo = 0;
                _playing = true;
                DropBlock();
                break;
            case MessageID.Call_GameContinueStart:
                _playing = true;
                DropBlock();
                break;
            case MessageID.Call_Show_MainWindow:
                _playing = false;
                ClearGame();
                break;
            case MessageID.Event_Attached_Block_Accuracy:
                MessageData_BlockAccuracy accuracy = data as MessageData_BlockAccuracy;
                _score += LandingScore;

                // A perfect landing raises the combo and adds combo x 10; any other resets it.
                if (PerfectAccuracy >= accuracy.Accuracy)
                {
                    _combo++;
                    MessageData_EffectTextCombo comboData = new MessageData_EffectTextCombo();
                    comboData.Combo = _combo;
                    comboData.ComboScore = _combo * LandingScore;
                    comboData.Position = accuracy.BlockPosition;
                    _score += comboData.ComboScore;
                    SendMsg(MessageID.Call_Effect_ComboText, comboData);
                }
                else
                {
                    _combo = 0;
                }

                SendMsg(MessageID.Event_Score, _score);
                SendMsg(MessageID.Event_LastBlockY, accuracy.BlockPosition.y);
                DropBlock();
                break;
        }
    }

    /// <summary>
    /// Removes the last game's stack and puts the bar and the camera target back.
    /// </summary>
    void ClearGame()
    {
        for (int i = 0; i < _blockList.Count; ++i)
        {
            Destroy(_blockList[i]);
        }
        _blockList.Clear();

        ControlBar.GetComponent<BoxCollider2D>().isTrigger = false;

        Vector3 pos = BlockCameraTarget.position;
        pos.y = _cameraTargetY;
        BlockCameraTarget.position = pos;

        ResultWindow.SetActive(false);
    }

    /// <summary>
    /// Drops a new block just above the top of the camera's view at a random x within its width.
    /// </summary>
    void DropBlock()
    {
        float halfHeight = MainCamera.orthographicSize;
        float halfWidth = halfHeight * Screen.width / Screen.height;
        Vector3 cameraPos = MainCamera.transform.position;

        GameObject block = Instantiate(BlockObject) as GameObject;
        block.transform.position = new Vector3(cameraPos.x + Random.Range(-halfWidth, halfWidth), cameraPos.y + halfHeight + 1f, 0f);
        _blockList.Add(block);
    }

    private void OnTriggerEnter2D(Collider2D collider)
    {
        if (_playing && collider.CompareTag(Tag.Block))
        {
            _playing = false;
            SendMsg(MessageID.Call_GameOver, null);
            ResultWindow.SetActive(true);
        }
    }
}
