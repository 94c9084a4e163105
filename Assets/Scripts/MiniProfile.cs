using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Card of one of the player's heroes: icon, level and power.
/// </summary>
public class MiniProfile : ListMember
{
    public int HeroID;
    public Hero MyHero;

    public Image Icon;
    public Text LevelLabel;
    public Text PowerLabel;
    public GameObject MaxFrame;

    public override void UpdateInfo()
    {
        if (Index < Player.Instance.AllHeroes.Count)
        {
            Hero hero = Player.Instance.AllHeroes[Index];
            SetHero(hero, hero.RareLevel > 3, Enums.ProfileType.Dynamic);
        }
    }

    /// <summary>
    /// isMax shows the frame of the top rarities; a Dynamic profile counts the item bonuses in
    /// the power shown.
    /// </summary>
    public void SetHero(Hero hero, bool isMax, Enums.ProfileType type)
    {
        MyHero = hero;
        HeroID = hero.HeroID;

        Icon.sprite = Storage.Instance.GetHeroMiniIcon(hero.BasicClass);
        LevelLabel.text = hero.Level.ToString();
        float power = type == Enums.ProfileType.Dynamic ? hero.GetPowerHero() : hero.GetBasePower();
        PowerLabel.text = ((int)power).ToString();
        MaxFrame.SetActive(isMax);
    }
}
