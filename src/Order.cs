/*
 * Builds a random order: a drink index, a sushi list and an udon list. Each list starts with its
 * main ingredient and gets a sauce as a second entry when a 0..99 roll is below 66. RandomizeSauce
 * splits 0..99 into 33, 33 and 34 values.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class Order
{
	public int drink;
	public List<string> sushi;
	public List<string> udon;

	public void GenerateRandom()
	{
		// The integer upper bound is exclusive, so drink is 0..4.
		drink = UnityEngine.Random.Range(0, 5);

		// Sushi
		sushi = new List<string>();
		sushi.Add(UnityEngine.Random.Range(0, 100) >= 50 ? "Tomato" : "Fish");
		// Sushi соус
		if (UnityEngine.Random.Range(0, 100) < 66)
		{
			sushi.Add(RandomizeSauce());
		}

		udon = new List<string>();
		// Udon
		udon.Add(UnityEngine.Random.Range(0, 100) >= 50 ? "Egg" : "Fish");
		// Udon соус
		if (UnityEngine.Random.Range(0, 100) < 66)
		{
			udon.Add(RandomizeSauce());
		}
	}

	private string RandomizeSauce()
	{
		int Rand = UnityEngine.Random.Range(0, 100);
		if (Rand < 33)
		{
			return "Mustard";
		}
		else if (Rand < 66)
		{
			return "Mayonnaise";
		}
		else
		{
			return "Kepchuk";
		}
	}
}
