using UnityEngine;

/// <summary>
/// Loads images from Resources.
/// </summary>
public class ResourceLoad
{
    private const string FoodDirectory = "Food/";

    public Sprite GetFoodImage(string name)
    {
        return Resources.Load<Sprite>(FoodDirectory + name);
    }
}
