namespace soldier.Events
{
    /// <summary>
    /// A structured IF that stands for one or more IF commands. It has no bytes of its own:
    /// CEventList.EncodeFlow turns it back into commands through EncodedCondition.
    /// </summary>
    public class EVTFLOW_IF : FF7EventObjectFlow
    {
        private FlowCondition m_condition = new FlowCondition();

        public EVTFLOW_IF()
            : base(eventOpCodes.EVTFLOW_IF)
        {
            EventType = eventFlowTypes.IF;
        }

        public FlowCondition Condition
        {
            get { return m_condition; }
            set { m_condition = value; }
        }

        /// <summary>
        /// A new list of the IF and JMPF commands that test Condition, followed by the command that
        /// follows this IF in its script (the body). The exits taken when the condition fails are
        /// JumpToEnd; those taken when it holds go to the body.
        /// </summary>
        public CEventList EncodedCondition
        {
            get
            {
                CEventList _lst = new CEventList();
                FF7EventObject _body = CurrentScript[CurrentScript.IndexOf(Id) + 1];
                _lst.Add(_body);
                Encode(_lst, m_condition, _body, _body, null);
                return _lst;
            }
        }

        internal override void DecodeData() { }
        internal override void EncodeData() { }

        /// <summary>
        /// Puts ahead of <paramref name="p_next" /> the commands that test <paramref name="p_cond" />,
        /// going on to <paramref name="p_true" /> when it holds and to <paramref name="p_false" />
        /// (null: the end) when not. Returns the first command put.
        /// </summary>
        private static FF7EventObject Encode(CEventList p_lst, FlowCondition p_cond,
            FF7EventObject p_next, FF7EventObject p_true, FF7EventObject p_false)
        {
            // From the last expression back, so every target exists when it is set. In an AND an
            // expression goes on to the next one when it holds; in an OR, when it fails.
            for (int i = p_cond.exprs.Count - 1; i >= 0; i--)
            {
                bool _last = (i == p_cond.exprs.Count - 1);
                bool _or = (p_cond.link == eventExpressionLink.OR);
                FF7EventObject _true = (_last || _or) ? p_true : p_next;
                FF7EventObject _false = (_last || !_or) ? p_false : p_next;
                if (p_cond.exprs[i].group != null)
                    p_next = Encode(p_lst, p_cond.exprs[i].group, p_next, _true, _false);
                else
                    p_next = Encode(p_lst, p_cond.exprs[i], p_next, _true, _false);
            }
            return p_next;
        }

        /// <summary>
        /// One comparison: an IF that fails to <paramref name="p_false" />, then a JMPF to
        /// <paramref name="p_true" /> unless that is the next command.
        /// </summary>
        private static FF7EventObject Encode(CEventList p_lst, FlowExpression p_expr,
            FF7EventObject p_next, FF7EventObject p_true, FF7EventObject p_false)
        {
            if (p_true != p_next)
            {
                EVT_JMPF _jmp = new EVT_JMPF();
                p_lst.Insert(p_lst.IndexOf(p_next.Id), _jmp);
                _jmp.Jump = p_true.Id;
                p_next = _jmp;
            }
            FF7EventIF _if;
            if (p_expr.first.Address >= 0 && p_expr.first.Address <= byte.MaxValue
                && p_expr.second.Address >= 0 && p_expr.second.Address <= byte.MaxValue)
                _if = new EVT_IFUB();
            else if (p_expr.first.Address < 0 || p_expr.second.Address < 0)
                _if = new EVT_IFSW();
            else
                _if = new EVT_IFUW();
            _if.FirstValue = p_expr.first;
            _if.SecondValue = p_expr.second;
            _if.Condition = p_expr.condition;
            p_lst.Insert(p_lst.IndexOf(p_next.Id), _if);
            if (p_false == null)
                _if.JumpToEnd = true;
            else
                _if.Jump = p_false.Id;
            return _if;
        }
    }
}
