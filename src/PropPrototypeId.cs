/// <summary>
/// The prop kinds. World.createProp stores one in each new Prop.
/// </summary>
public enum PropPrototypeId { EndGoalSink, HabPanel3, UnpackerBooster, Decrypter, Tank }
