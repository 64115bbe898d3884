using System;

// Resources path of the prefab that AppSingleton instantiates for the class it marks.
[AttributeUsage(AttributeTargets.Class)]
public class PrefabAttribute : Attribute
{
	public string Name { get; private set; }

	public PrefabAttribute(string name)
	{
		Name = name;
	}
}
