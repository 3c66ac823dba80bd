/*
 * Plays pooled visual effects in response to messages. A hit message spawns "Effect_Hit" at a
 * position taken from the data. A combo message spawns "Effect_Text_Combo" at the data's position
 * and starts its text animation. Both kinds of effect are despawned after 1 second, and
 * Call_GameOver despawns everything in the pool.
 */
using PathologicalGames;
using UnityEngine;

public class EffectContorller : MessageListener
{
    private SpawnPool _effectPool;

    protected override void AwakeImpl()
    {
        base.AwakeImpl();

        _effectPool = GetComponent<SpawnPool>();
    }

    protected override void AddMessageListener()
    {
        base.AddMessageListener();

        AddListener(MessageID.Call_GameOver);
        AddListener(MessageID.Call_Effect_Hit);
        AddListener(MessageID.Call_Effect_ComboText);
    }

    protected override void OnMessage(MessageID msgId, object sender, object data)
    {
        base.OnMessage(msgId, sender, data);

        switch (msgId)
        {
            case MessageID.Call_GameOver:
                _effectPool.DespawnAll();
                break;
            case MessageID.Call_Effect_Hit:
                Transform hitEffect = _effectPool.Spawn("Effect_Hit");
                // The data is unboxed as a Vector3, which matches what Block sends with the hit
                // message.
                hitEffect.transform.position = (Vector3)data;
                _effectPool.Despawn(hitEffect, 1f);
                break;
            case MessageID.Call_Effect_ComboText:
                MessageData_EffectTextCombo effectComboData = data as MessageData_EffectTextCombo;
                var effect = _effectPool.Spawn("Effect_Text_Combo");
                effect.transform.position = effectComboData.Position;
                // The 1 second despawn timer runs alongside the text animation, which finishes at
                // about 1.0 seconds.
                _effectPool.Despawn(effect, 1f);
                effect.GetComponent<EffectTextCombo>().SetComboCount(effectComboData.Combo, effectComboData.ComboScore);
                break;
        }
    }
}
