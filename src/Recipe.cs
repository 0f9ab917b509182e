/*
 * Serializable recipe data: required ingredient names, cook and burn times, and the result and
 * failed type and prefab names, exposed through read-only properties. The copy constructor
 * duplicates the ingredient list so copies do not share it.
 */
using System.Collections.Generic;
using UnityEngine;

[System.Serializable]
public class Recipe
{
    private bool followOrder = false;
    [SerializeField]
    private List<string> needIngredients;
    [SerializeField]
    private float cookTime;
    [SerializeField]
    private float burnTime;
    [SerializeField]
    private string resultType;
    [SerializeField]
    private string resultPrefabName;
    [SerializeField]
    private string failedType;
    [SerializeField]
    private string failedPrefabName;

    /// <summary>
    /// Copy constructor
    /// </summary>
    /// <param name="recipe"></param>
    public Recipe(Recipe recipe)
    {
        this.followOrder = recipe.followOrder;
        // A new list, so editing the copy's ingredients cannot touch the source recipe.
        this.needIngredients = new List<string>(recipe.needIngredients); // Копия
        this.cookTime = recipe.cookTime;
        this.burnTime = recipe.burnTime;
        this.resultType = recipe.ResultType;
        this.resultPrefabName = recipe.resultPrefabName;
        this.failedType = recipe.failedType;
        this.failedPrefabName = recipe.failedPrefabName;
    }
	public float CookTime
	{
		get
		{
			return cookTime;
		}
	}
	public float BurnTime
	{
		get
		{
			return burnTime;
		}
	}
	public string ResultType
	{
		get
		{
			return resultType;
		}
	}
	public string ResultPrefabName
	{
		get
		{
			return resultPrefabName;
		}
	}
	public string FailedType
	{
		get
		{
			return failedType;
		}
	}
	public string FailedPrefabName
	{
		get
		{
			return failedPrefabName;
		}
	}

	/// <summary>
	/// Multiset equality that ignores order. Each required name consumes one matching entry, and
	/// any leftover fails. With need [Rice, Water], [Water, Rice] matches, while [Rice, Rice,
	/// Water] and [Rice] do not.
	/// </summary>
	public bool IsMatch(List<string> ingredients)
    {
        // Works on a copy so the caller's list survives the removals.
        List<string> ingredientsCopy = new List<string>(ingredients);
        foreach (string need in needIngredients)
        {
            bool isIngredientFound = false;
            for (int i = 0; i < ingredientsCopy.Count; i++)
            {
                if (need == ingredientsCopy[i])
                {
                    isIngredientFound = true;
                    ingredientsCopy.RemoveAt(i);
                    break;
                }
            }
            if (!isIngredientFound)
            {
                return false;
            }
        }
        if (ingredientsCopy.Count > 0)
        {
            //Лишний ингредиент
            return false;
        }
        return true;
    }
}
