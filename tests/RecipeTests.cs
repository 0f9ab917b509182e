/*
 * Checks Recipe's matching: needed ingredients must all be served in any order, with no missing or
 * extra entries, and the served list is left unchanged. It also checks that a copied recipe gets
 * its own ingredient list. Recipes are built without running a constructor, and their private list
 * is set by reflection.
 */
using System.Collections.Generic;
using System.Reflection;
using System.Runtime.CompilerServices;
using Xunit;

public class RecipeTests
{
    // Recipe has no constructor but its copy constructor: Unity's loader makes an object and sets
    // its serialized fields.
    private static Recipe Load(params string[] needIngredients)
    {
        // No constructor or field initializer runs, so only the list set below holds a value.
        Recipe recipe = (Recipe)RuntimeHelpers.GetUninitializedObject(typeof(Recipe));
        typeof(Recipe).GetField("needIngredients", BindingFlags.Instance | BindingFlags.NonPublic)
            .SetValue(recipe, new List<string>(needIngredients));
        return recipe;
    }

    [Fact]
    public void MatchesNeededIngredientsInAnyOrderOnly()
    {
        Recipe recipe = Load("Rice", "Water");
        List<string> served = new List<string> { "Water", "Rice" };

        Assert.True(recipe.IsMatch(served));
        // Matching does not reorder or consume the served list.
        Assert.Equal(new[] { "Water", "Rice" }, served);
        Assert.False(recipe.IsMatch(new List<string> { "Rice" }));
        // An extra duplicate Rice fails the match.
        Assert.False(recipe.IsMatch(new List<string> { "Rice", "Rice", "Water" }));
    }

    [Fact]
    public void CopyDoesNotShareItsIngredients()
    {
        Recipe recipe = Load("Rice", "Water");
        Recipe copy = new Recipe(recipe);
        FieldInfo field = typeof(Recipe).GetField("needIngredients", BindingFlags.Instance | BindingFlags.NonPublic);
        ((List<string>)field.GetValue(copy)).Add("Salt");

        // Salt added to the copy's list does not reach the original, which still matches Water and
        // Rice alone.
        Assert.True(recipe.IsMatch(new List<string> { "Water", "Rice" }));
        Assert.True(copy.IsMatch(new List<string> { "Water", "Rice", "Salt" }));
    }
}
