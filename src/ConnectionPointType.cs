/// <summary>
/// The kinds of connection point, stored in ConnectionPoint.connectionType.
/// </summary>
public enum ConnectionPointType { Input, Output, IntermediateConnection }
