/// <summary>
/// The 4 hero types 0..3 (AI picks Random.Range(0, 4); the value drives the animator int AuraColorCode).
/// </summary>
public enum HeroType
{
    HERO_TYPE_ATTACKER = 0,
    HERO_TYPE_DEFENDER = 1,
    HERO_TYPE_DISRUPTOR = 2,
    HERO_TYPE_HEALER = 3
}
