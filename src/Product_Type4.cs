/// <summary>
/// The fourth restaurant's upgradable items, in the order of the upgrade tiles' switch.
/// </summary>
public enum Product_Type4
{
    Pan_Burrito,
    Pan_Taco,
    Dish_Burrito,
    Dish_Taco,
    Burrito,
    Taco,
    Meat,
    Cheese,
    Guacaole,
    Chilli,
    Coke,
    Soda,
    Yorgurt,
    Salad,
    MachineNacho,
    Nacho
}
