using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// One Car per car prefab, in prefab order. The first car is always open; the run starts on it.
/// </summary>
public class CarManager
{
    public static CarManager Instance;
    public List<Car> cars;
    public Car currentCar;

    public CarManager(PlayShare[] prefabs)
    {
        Instance = this;
        cars = new List<Car>();
        for (int i = 0; i < prefabs.Length; i++)
        {
            cars.Add(new Car(i, Color.white));
        }
        if (cars[0].Locked)
        {
            cars[0].Locked = false;
        }
        currentCar = cars[0];
    }

    /// <summary>
    /// The car after the current one, back to the first after the last.
    /// </summary>
    public Car GetNextCar()
    {
        return cars[(cars.IndexOf(currentCar) + 1) % cars.Count];
    }

    public void UnLockedAllCar()
    {
        for (int i = 0; i < cars.Count; i++)
        {
            cars[i].Locked = false;
        }
    }

    public void UnLockedOneCar(int id)
    {
        cars[id].Locked = false;
    }

    /// <summary>
    /// How many open cars are of class cl.
    /// </summary>
    public int GetCarNumByCarlevel(CarLevel cl)
    {
        int num = 0;
        for (int i = 0; i < cars.Count; i++)
        {
            if (!cars[i].Locked && cars[i].carRate == cl)
            {
                num++;
            }
        }
        return num;
    }
}
