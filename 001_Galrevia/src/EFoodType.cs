/// <summary>
/// The event burger game's ingredients, as FoodType: a value's name is the name of its prefab
/// under Resources.
/// </summary>
public enum EFoodType
{
    Meat,
    Vege,
    Cheese,
    Grill,
    Ring,
    Egg,
    Sos
}
