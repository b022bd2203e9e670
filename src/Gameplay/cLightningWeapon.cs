/// <summary>
/// The lightning clones' weapon: fires bolts.
/// </summary>
public class cLightningWeapon : cWeapon
{
    protected override cAudioManager.eSound GetFireSound()
    {
        return cAudioManager.eSound.LIGHTNING_BOLT;
    }
}
