/// <summary>
/// The pipe sizes. Constants.pipeTypeRadii gives each one its radius.
/// </summary>
public enum PipeType { Small, Medium, Large }
