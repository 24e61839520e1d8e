/*
 * Replaces vp_DamageHandler's death handling: when enabled and active, it clears bullet holes and
 * sets the FinalBossAI to Dying.
 */
using UnityEngine;

public class FinalBossDamageHandler : vp_DamageHandler
{
    public override void Die()
    {
        if (!enabled || !vp_Utility.IsActive(gameObject))
            return;

        RemoveBulletHoles();

        FinalBossAI bossAI = GetComponent<FinalBossAI>();

        if (bossAI)
        {
            bossAI.status = FinalBossAI.enumBossAIStatus.Dying;
        }
    }
}
