using UnityEngine;

public class TopScrollerGenerator : MonoBehaviour
{
	public int energyRegen;
	private float currentEnergy;
	public int maximumEnergy = 100;
	// Use this for initialization
	void Start()
	{
		currentEnergy = maximumEnergy;
	}
	
	// Update is called once per frame
	void Update()
	{
		// Energy is kept unrounded, so it regenerates by energyRegen a second at any frame rate, up to
		// the maximum without cutting an overcharge back.
		currentEnergy = Mathf.Max(currentEnergy, Mathf.Min(currentEnergy + (energyRegen * Time.deltaTime), maximumEnergy));
	}
	
	public void Modify(int amount, bool overCharge = false)
	{
		//for energy recharging, so that weapon mods can overcharge the character's weapons
		if(overCharge)
		{
			// Overcharge only keeps energy from going below zero, so energy can rise past the
			// maximum; GetEnergyFactor can then exceed 1.
			currentEnergy = Mathf.Max(currentEnergy + amount, 0);
		}
		else
		{
			currentEnergy = Mathf.Clamp(currentEnergy + amount, 0, maximumEnergy);
		}
	}
	
	public bool DrainEnergy(int amount)
	{
		// A failed drain leaves energy untouched; a cost of 0 always succeeds.
		if(amount > currentEnergy)
		{
			return false;
		}
		
		Modify(-amount);
		return true;
	}
	
	//gets the fraction representation of the character's energy
	public float GetEnergyFactor()
	{
		float current = currentEnergy;
		float max = maximumEnergy;
		// Casting to float first avoids integer division, which would give 0 for any partial
		// amount.
		return current / max;
	}
}
