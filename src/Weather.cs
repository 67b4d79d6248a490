/*
 * Holds the rain and wet-ground flags for the day and rolls rain from a percentage chance.
 */
using UnityEngine;

[System.Serializable]
public class Weather : MonoBehaviour
{
    public bool isRaining;
    public bool setWetGround;

    public virtual void RandomChanceOfRain(int chance)
    {
        // Range(0, 100) yields 0 to 99, and it rains when the roll is at most chance, so a chance
        // of 10 rains on 11 of the 100 values.
        int randomRain = Random.Range(0, 100);

        if (randomRain > chance)
        {
            isRaining = false;
            setWetGround = false;
        }
        else
        {
            isRaining = true;
            setWetGround = true;
        }
    }
    public virtual void setRaining(bool flag) { isRaining = flag; }
    public virtual bool getRaining() { return isRaining; }

    public virtual void Main()
    {

    }
}
