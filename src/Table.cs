/*
 * Holds references to the dealer character and the seat characters.
 */
using UnityEngine;

using Net.Protocol;

public class Table : MonoBehaviour
{
    public Character Dealer;
    public Character[] Characters; 
}
