using System.Collections.Generic;

namespace soldier.Events
{
    /// <summary>
    /// The condition of a flow IF: expressions linked by AND or OR.
    /// </summary>
    public class FlowCondition
    {
        public List<FlowExpression> exprs = new List<FlowExpression>();
        public eventExpressionLink link = eventExpressionLink.NONE;
    }

    /// <summary>
    /// One comparison of a FlowCondition, or a nested group of them.
    /// </summary>
    public class FlowExpression
    {
        public StrVariables first;
        public StrVariables second;
        public eventConditions condition;
        /// <summary>The nested group; null for a comparison.</summary>
        public FlowCondition group;

        public FlowExpression(StrVariables p_first, StrVariables p_second, eventConditions p_condition)
        {
            first = p_first;
            second = p_second;
            condition = p_condition;
        }

        public FlowExpression(FlowCondition p_group)
        {
            group = p_group;
        }
    }
}
