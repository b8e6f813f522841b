using UnityEngine;

/// <summary>
/// A character bought with coins. Its id is the character type's name.
/// </summary>
[System.Serializable]
public class ProductCharacter : Market.Product
{
    [SerializeField]
    protected eCharacterType m_characterType;
    [SerializeField]
    protected float m_price;

    public ProductCharacter(string id, string idIAP, string name, string description, float quantity, eCharacterType characterType, float price)
        : base(id, idIAP, name, description, quantity)
    {
        m_characterType = characterType;
        m_price = price;
    }

    public eCharacterType CharacterType
    {
        get
        {
            return m_characterType;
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
