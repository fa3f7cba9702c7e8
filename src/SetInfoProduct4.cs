using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// The upgrade popup of restaurant 4. A tapped DragProductUpgrade4 tile fills these fields.
/// </summary>
public class SetInfoProduct4 : MonoBehaviour
{
    public int _price;
    public int _priceGem;
    public int idProductItem;
    public int setNew;
    public Text nameItem;
    public Product_Type4 _typeName;
}
