/*
 * Holds one AI opponent's name, CarLevel, top speed and acceleration as plain fields.
 */
using UnityEngine;

public class AiCar {
	public string carname;
	public CarLevel cl;
	public float maxspeed;
	public float acc;

	public AiCar(string carname, CarLevel cl, float maxspeed, float acc)
	{
		this.carname = carname;
		this.cl = cl;
		this.maxspeed = maxspeed;
		this.acc = acc;
	}
}
