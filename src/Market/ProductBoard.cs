using UnityEngine;

/// <summary>
/// A board bought with coins. Its id is the board type's name.
/// </summary>
[System.Serializable]
public class ProductBoard : Market.Product
{
    [SerializeField]
    protected eBoardType m_boardType;
    [SerializeField]
    protected float m_price;

    public ProductBoard(string id, string idIAP, string name, string description, float quantity, eBoardType boardType, float price)
        : base(id, idIAP, name, description, quantity)
    {
        m_boardType = boardType;
        m_price = price;
    }

    public eBoardType BoardType
    {
        get
        {
            return m_boardType;
        }
    }
    /// <summary>
    /// In coins; offers lower it.
    /// </summary>
    public float Price
    {
        get
        {
            return m_price;
        }
        set
        {
            m_price = value;
        }
    }
}
