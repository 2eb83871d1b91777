/*
 * A flag set that names which tooltips are wanted. Values can be combined bitwise.
 */
using System;

[Flags]
public enum TooltipRequestTags { None = 0, PipeConnection = 1 }
