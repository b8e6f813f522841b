using UnityEngine;

/// <summary>
/// The upgrade of a power-up. Quantity is the level reached; its id is the power-up type's name.
/// </summary>
[System.Serializable]
public class ProductPowerUpUpgrade : Market.Product
{
    [SerializeField]
    protected ePowerUpType m_powerUpType;
    [SerializeField]
    protected float[] m_price;

    public ProductPowerUpUpgrade(string id, string idIAP, string name, string description, float quantity, ePowerUpType powerUpType, float[] price)
        : base(id, idIAP, name, description, quantity)
    {
        m_powerUpType = powerUpType;
        m_price = price;
    }

    public ePowerUpType PowerUpType
    {
        get
        {
            return m_powerUpType;
        }
    }
    /// <summary>
    /// The price in coins of each level: Price[n] buys level n + 1.
    /// </summary>
    public float[] Price
    {
        get
        {
            return m_price;
        }
    }
}
