/*
 * Class-only attribute that carries a prefab name for the marked class.
 */
using System;

[AttributeUsage(AttributeTargets.Class)]
public class PrefabAttribute : Attribute
{
	public string Name { get; private set; }

	public PrefabAttribute(string name)
	{
		Name = name;
	}
}
