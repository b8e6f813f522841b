using UnityEngine;

/// <summary>
/// A skin of a character, bought with coins. Its id is the character type's name followed by the
/// skin type's name.
/// </summary>
[System.Serializable]
public class ProductCharacterSkin : Market.Product
{
    [SerializeField]
    protected eCharacterType m_characterType;
    [SerializeField]
    protected eSkinType m_skinType;
    [SerializeField]
    protected float m_price;

    public ProductCharacterSkin(string id, string idIAP, string name, string description, float quantity, eCharacterType characterType, eSkinType skinType, float price)
        : base(id, idIAP, name, description, quantity)
    {
        m_characterType = characterType;
        m_skinType = skinType;
        m_price = price;
    }

    public eCharacterType CharacterType
    {
        get
        {
            return m_characterType;
        }
    }
    public eSkinType SkinType
    {
        get
        {
            return m_skinType;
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
