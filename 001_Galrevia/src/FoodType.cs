/// <summary>
/// The burger game's ingredients. A value's name is the name of its prefab under Resources, and
/// its number indexes the colour and icon arrays set on the panel (P11_PanelGameScript). The names
/// are those of the ingredient art (P11_ChangeSprite), in that order.
/// </summary>
public enum FoodType
{
    Meat,
    Vege,
    Cheese,
    Grill,
    Ring,
    Egg,
    Sos
}
