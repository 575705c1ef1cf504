using System.Collections;

/// <summary>
/// Keeps a health bar for each hero unit, following the battle's unit events.
/// </summary>
public class C_HeroHealthBar : C_GameController
{
    public override IEnumerator InitializeController()
    {
        _initialized = true;
        yield break;
    }

    public override IEnumerator PostInitSetting()
    {
        yield break;
    }

    public void InitializeHeroHealthBar(object sender, UnitStateInfo e)
    {
    }

    public void UpdateHeroHealthBar(object sender, UnitStateInfo e)
    {
    }

    public void ResetHeroHealthBar(object sender, UnitStateInfo e)
    {
    }
}
