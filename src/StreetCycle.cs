/*
 * Pairs a street type with a count, held as two public fields.
 */
using UnityEngine;

public class StreetCycle 
{
    public eStreetType  Street;
    public int          Cantidad;

    public StreetCycle(eStreetType type, int cantidad)
    {
        Street = type;
        Cantidad = cantidad;
    }
}
