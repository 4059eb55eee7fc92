/// <summary>
/// The tags of the game's objects and the names of its sounds.
/// </summary>
public static class Tags
{
    /// <summary>
    /// "Player" is one of Unity's built-in tags, like Untagged, MainCamera and Respawn, which
    /// Scenes also uses.
    /// </summary>
    public const string player = "Player";
    public const string bullet_player = "bullet_player";
    public const string rocket_player = "rocket_player";
    public const string bullet_ice_player = "bullet_ice_player";
    public const string laser_player = "laser_player";
    public const string bullet_sin_player = "bullet_sin_player";
    public const string bulletenemy = "bulletenemy";
    public const string chicken = "chicken";
    public const string coin = "coin";
    public const string BossPoint = "BossPoint";
    public const string Enemy = "Enemy";

    /// <summary>
    /// Stage names SoundManager's children after these, and sounds keeps them in Stage's order.
    /// </summary>
    public const string audio_explosionboss = "audio_explosionboss";
    public const string audio_explosionenemy = "audio_explosionenemy";
    public const string audio_power_charge = "audio_power_charge";
    public const string audio_impact_laser = "audio_impact_laser";
    public const string audio_machinegun = "audio_machinegun";
    public const string audio_weap_apear = "audio_weap_apear";
    public const string audio_boss_shooting = "audio_boss_shooting";
}
