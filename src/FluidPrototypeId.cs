/// <summary>
/// The fluid kinds. Each integer value indexes the table in FluidPrototypes, starting with None at
/// 0.
/// </summary>
public enum FluidPrototypeId { None, Water, Oxygen, Coolant, Fuel }
