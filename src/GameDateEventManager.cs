/*
 * Deactivates its GameObject at Start once today's date is later than the end date that Awake
 * builds from the three serialized fields.
 */
using UnityEngine;
using System;

public class GameDateEventManager : MonoBehaviour {
	[SerializeField]
	int sEndYear;
	[SerializeField]
	int sEndMonth;
	[SerializeField]
	int sEndDay;

	DateTime sEndDate;

	void Awake()
	{
		sEndDate = new DateTime (sEndYear, sEndMonth, sEndDay);
	}

	void Start()
	{
		
		if (DateTime.Today > sEndDate) {
			this.gameObject.SetActive (false);
		}
	}

	void Update()
	{
		
	}
}
