/*
 * Field-only marker attributes for Live2D motions, moods and parameters, each inheriting a
 * CategoryName from the shared abstract base; none may be applied twice to one field.
 */
using PRIBEVAN;
using System;

namespace Lantaro.MyChild
{
    [AttributeUsage(AttributeTargets.Field, Inherited = true, AllowMultiple = false)]
    public abstract class BaseLive2DAttribute : BaseAttribute
    {
        public string CategoryName;
    }

    [AttributeUsage(AttributeTargets.Field, Inherited = true, AllowMultiple = false)]
    public class Live2DMotionAttribute : BaseLive2DAttribute
    {
    }

    [AttributeUsage(AttributeTargets.Field, Inherited = true, AllowMultiple = false)]
    public class Live2DMoodAttribute : BaseLive2DAttribute
    {
    }

    [AttributeUsage(AttributeTargets.Field, Inherited = true, AllowMultiple = false)]
    public class Live2DParameterAttribute : BaseLive2DAttribute
    {
    }
}
