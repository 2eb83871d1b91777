using UnityEngine.UIElements;

/// <summary>The base of the tooltips.</summary>
public class TooltipElement : VisualElement
{
}
