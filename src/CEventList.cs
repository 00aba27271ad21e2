/*
 * Keeps the events of one script as an ordered list, with a parallel list of byte addresses, and
 * converts between raw jump events and structured IF blocks. DecodeFlow rewrites forward jumps and
 * FF7EventIF events into EVTFLOW_IF blocks with combined AND/OR conditions and ELSE markers.
 * EncodeFlow expands those blocks back into plain jumps and picks short or long jump opcodes.
 * Every structural change goes through RemoveAt, Add, Insert or the indexer, which keep three
 * things in step: the address list, each event's Flags (the Ids of events jumping to it) and the
 * shared EventsAlone list of events owned by no script. Events are found by Id rather than by
 * position, because positions shift with every edit.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;
using soldier.Events;

namespace soldier
{
    /// <summary>
    /// A script's event list. The Add, Insert, Remove, indexer, Clear and AddRange members here
    /// hide the List&lt;T&gt; ones, so a call made through a List&lt;FF7EventObject&gt; reference
    /// reaches the base member and skips the bookkeeping; the one-argument RemoveAt is still the
    /// base one.
    /// </summary>
    public class CEventList : List<FF7EventObject>
    {
        #region Declarations

        /// <summary>
        /// Holds the last total computed by Length; it is rebuilt on every read and not kept
        /// current otherwise.
        /// </summary>
        private uint m_length;
        /// <summary>
        /// Call lists exposed through IsCalling and CalledBy; this class only stores them and never
        /// reads or changes their contents.
        /// </summary>
        private List<StrCall> m_lstIsCalling;
        private List<StrCall> m_lstCalledBy;
        /// <summary>
        /// Parallel to the event list: entry i is the address of event i, starting at 0 for the
        /// first and equal to the previous address plus the previous event's Size. Add, Insert,
        /// RemoveAt, the indexer setter and Clear keep it in step.
        /// </summary>
        private List<ushort> m_addresses;              // Adresse de chacun de ces événements

        #endregion

        #region Constructors

        /// <summary>Create a new instance of CEventList</summary>
        public CEventList()
        {
            m_length = 0;
            m_lstCalledBy = new List<StrCall>();
            m_lstIsCalling = new List<StrCall>();
            // The address list starts empty to match the empty event list.
            m_addresses = new List<ushort>();
        }

        #endregion

        #region Other methods

        /// <summary>Length of the constructed section</summary>
        public uint Length
        {
            get
            {
                // Sums Size over all events on each read; for sizes 3, 5 and 2 it returns 10, and
                // an empty list gives 0.
                m_length = 0;
                foreach (var obj in this)
                {
                    m_length += obj.Size;
                }
                return m_length;
            }
        }

        /// <summary>
        /// Both call-list properties hand out and replace the stored list reference directly.
        /// </summary>
        public List<StrCall> IsCalling
        {
            get { return this.m_lstIsCalling; }
            set { this.m_lstIsCalling = value; }
        }

        public List<StrCall> CalledBy
        {
            get { return this.m_lstCalledBy; }
            set { this.m_lstCalledBy = value; }
        }

        /// <summary>Does the list contains the object</summary>
        public bool Contains(long p_id)
        {
            // Searches by event Id through IndexOf, which is a linear scan.
            if (IndexOf(p_id) < 0)
                return false;
            return true;
        }

        public FF7EventObject Get(Int64 p_id)
        {
            // Returns the first event with this Id, or null when none matches, since List.Find
            // gives the default value when nothing is found.
            return this.Find(delegate(FF7EventObject _obj) { return _obj.Id == p_id; });
        }

        public int IndexOf(Int64 p_id)
        {
            // Gives -1 when no event has this Id; passing an Int64 selects this overload rather
            // than List.IndexOf(T), which matches the object itself.
            return FindIndex(delegate(FF7EventObject _obj) { return _obj.Id == p_id; });
        }
        /// <summary>Get the address of the event whose ID is <paramref name="p_id" />.</summary>
        public ushort AddressOf(Int64 p_id)
        {
            // Relies on m_addresses sharing indexes with the events; an unknown Id throws instead
            // of reading index -1.
            if (this.IndexOf(p_id) == -1)
                throw new FF7Exception("Event not found!");
            return m_addresses[this.IndexOf(p_id)];
        }
        #endregion

        #region Methods

        /// <summary>Extrac the data.</summary>
        public void DecodeData()
        {
            // Decodes each event in list order; EncodeData below walks the same order.
            for (int i = 0; i < this.Count; i++)
            {
                this[i].DecodeData();
            }
        }
        /// <summary>Encode the data.</summary>
        public void EncodeData()
        {
            for (int i = 0; i < this.Count; i++)
            {
                this[i].EncodeData();
            }
        }
        /// <summary>Recognize and decode the classical logical structures from the events.</summary>
        public void DecodeFlow()
        {
            // Suppression de tous les code d'arrêt successif
            List<FF7EventObject> l_lstCode = FindAll(delegate(FF7EventObject pMatch)
            {
                // First pass: a JMP with no incoming jumps (empty Flags) that directly follows
                // another JMP can never be reached, so it is deleted. IndexOf(pMatch) here is
                // List.IndexOf, matching the event object itself.
                return ((pMatch.IsType(typeof(FF7EventJMP))) && (this.IndexOf(pMatch) > 0)
                    && (pMatch.Flags.Count == 0) && (this[this.IndexOf(pMatch) - 1].IsType(typeof(FF7EventJMP))));
            });
            // The match list is rebuilt after each removal, because indexes shift and the jump
            // after a deleted one can become the next match.
            while (l_lstCode.Count > 0)
            {
                // No parents need updating, since the removed jump has empty Flags; deleteJump
                // clears its own Jump before removal.
                RemoveAt(this.IndexOf(l_lstCode[0]), true, false);
                l_lstCode = FindAll(delegate(FF7EventObject pMatch)
                {
                    return ((pMatch.IsType(typeof(FF7EventJMP))) && (this.IndexOf(pMatch) > 0)
                        && (pMatch.Flags.Count == 0) && (this[this.IndexOf(pMatch) - 1].IsType(typeof(FF7EventJMP))));
                });
            }
            // Suppression des IF < 2, qui ne contiennent donc pas d'instruction
            List<FF7EventObject> l_lstIfs = FindAll(delegate(FF7EventObject pMatch)
            {
                // An IF whose jump lands on the very next event, or that is the last event and so
                // jumps to the end, has an empty body. Its parents are passed on to what follows.
                return ((pMatch.IsType(typeof(FF7EventIF)))
                    && (this.IndexOf(pMatch) == this.Count - 1
                    || ((FF7EventIF)pMatch).Jump == this[this.IndexOf(pMatch) + 1].Id));
            });
            while (l_lstIfs.Count > 0)
            {
                // updateParents retargets every jump aimed at the empty IF to the event after it,
                // or to the end when the IF was last. Removing one IF can leave another IF empty,
                // which the rebuilt list then picks up.
                RemoveAt(this.IndexOf(l_lstIfs[0]), true, true);
                l_lstIfs = FindAll(delegate(FF7EventObject pMatch)
                {
                    return ((pMatch.IsType(typeof(FF7EventIF)))
                        && (this.IndexOf(pMatch) == this.Count - 1
                        || ((FF7EventIF)pMatch).Jump == this[this.IndexOf(pMatch) + 1].Id));
                });
            }
            // En commençant par la fin, on corrige les ELSE sur le premier saut
            List<FF7EventObject> l_lstIf = FindAll(delegate(FF7EventObject pMatch)
            {
                // Third pass, over every FF7EventIF.
                return (pMatch.IsType(typeof(FF7EventIF)));
            });
            while (l_lstIf.Count > 0)
            {
                // IFs are taken from the end of the snapshot and each is dropped from it once
                // handled, so later IFs are handled before earlier ones.
                FF7EventObjectFlow _evt = (FF7EventObjectFlow)l_lstIf[l_lstIf.Count - 1];
                FF7EventObject _prevEvt = null;
                FF7EventObject _jumpTo = null;
                FF7EventObject _jumpEvt = null;
                if (this.IndexOf(_evt.Id) > 0)
                    _prevEvt = this[this.IndexOf(_evt.Id) - 1];
                // The second pass removed every IF that stood last, so the event after this IF
                // exists.
                FF7EventObject _firstIf = this[this.IndexOf(_evt.Id) + 1];
                // A Jump of 0 means the IF jumps past the end, and _jumpEvt is then the last
                // event; otherwise _jumpEvt is the event just before the target, the last event of
                // the IF's body.
                if (_evt.Jump > 0)
                {
                    _jumpEvt = this[this.IndexOf(_evt.Jump) - 1];
                    _jumpTo = Get(_evt.Jump);
                }
                else
                {
                    _jumpEvt = this[Count - 1];   // dernier          
                    _jumpTo = null;
                }
                // Case where the body is exactly one event.
                if (_firstIf == _jumpEvt)
                {
                    if (_jumpEvt.OpCode == eventOpCodes.EVT_JMPF || _jumpEvt.OpCode == eventOpCodes.EVT_JMPFL)
                    {
                        // If that lone forward jump goes somewhere other than the IF's own target
                        // and nothing else jumps to it, the IF can absorb it.
                        if (((FF7EventJMP)_jumpEvt).Jump != _evt.Jump
                            && _firstIf.Flags.Count == 0)
                        {
                            FF7EventJMP _bodyJump = (FF7EventJMP)_firstIf;
                            FF7EventObject _targetJump = Find(delegate(FF7EventObject pMatch)
                            {
                                return pMatch.Id == _evt.Jump;
                            });
                            // Unless the IF's target is another IF whose next event is where the
                            // body jump lands, the condition is inverted, the IF takes the body
                            // jump's target and the body jump is removed. Example: IF to E with
                            // body JMPF to G, where E is not such an IF, becomes an inverted IF to
                            // G.
                            if (!_targetJump.IsType(typeof(FF7EventIF)) || _bodyJump.Jump != this[this.IndexOf(_targetJump) + 1].Id)
                            {
                                ((FF7EventIF)_evt).InvertCondition();
                                _evt.Jump = _bodyJump.Jump;
                                Remove(_firstIf, true, false);
                            }
                        }
                    }
                }
                // Case where the body has more than one event and starts with a forward jump.
                if (_firstIf != _jumpEvt)
                {
                    // Un else est possible ?
                    if (_firstIf.OpCode == eventOpCodes.EVT_JMPF || _firstIf.OpCode == eventOpCodes.EVT_JMPFL)
                    {
                        // The event after that jump is itself a jump target, and its first Flags
                        // entry names the jump that is treated as the else.
                        if (this[this.IndexOf(_firstIf) + 1].Flags.Count > 0)
                        {
                            FF7EventJMP _newElse = (FF7EventJMP)Find(delegate(FF7EventObject pMatch)
                            {
                                return pMatch.Id == this[this.IndexOf(_firstIf) + 1].Flags[0];
                            });
                            int _newElseInd = this.IndexOf(_newElse);
                            // et on déplace l'else dans la strucure IF
                            int _i = this.IndexOf(_firstIf) + 1;
                            // Each event from just after _firstIf up to, but not including,
                            // _jumpTo is taken out and reinserted at the index _newElse had before
                            // the moves. Because the removal happens at _i, the next event slides
                            // into _i; Remove without flags keeps the moved events' links.
                            while (this[_i] != _jumpTo)
                            {
                                FF7EventObject _toMove = this[_i];
                                Remove(_toMove);
                                Insert(_newElseInd, _toMove);
                            }
                            // The old else jump is deleted, and jumps aiming at it are passed to
                            // the event after it.
                            Remove(_newElse, true, true);
                        }
                    }
                }
                // On supprime les IFs
                l_lstIf.Remove(_evt);

            }
            // On supprime maintenant tous les sauts dont on a pas besoin
            foreach (FF7EventIF _evt in FindAll(delegate(FF7EventObject pMatch)
            {
                // Fourth pass: each FF7EventIF is replaced by an EVTFLOW_IF holding one expression
                // built from its two values and comparison, with the same target and end flag.
                // FindAll returns a separate list, so replacing entries during the foreach is
                // allowed.
                return (pMatch.IsType(typeof(FF7EventIF)));
            }))
            {
                EVTFLOW_IF _new = new EVTFLOW_IF();

                _new.Condition.exprs.Add(new FlowExpression(_evt.FirstValue, _evt.SecondValue, _evt.Condition));
                _new.Condition.link = eventExpressionLink.NONE;
                _new.Jump = _evt.Jump;
                _new.JumpToEnd = _evt.JumpToEnd;
                // The indexer setter moves every incoming jump onto the new event, clears the old
                // event's jump and registers the new one at its target.
                this[this.IndexOf(_evt.Id)] = _new;
                // When the body starts with a forward jump that nothing else targets, the
                // flag-free forward jumps right after it, up to the IF's target index, cannot be
                // reached and are removed.
                if (this[this.IndexOf(_new.Id) + 1].IsType(typeof(EVT_JMPF)) || this[this.IndexOf(_new.Id) + 1].IsType(typeof(EVT_JMPFL)))
                {
                    if (this[this.IndexOf(_new.Id) + 1].Flags.Count == 0)
                    {
                        int i_jump = this.IndexOf(_new.Id) + 2;
                        while (i_jump <= this.IndexOf(_new.Jump)
                            && (this[i_jump].IsType(typeof(EVT_JMPF)) || this[i_jump].IsType(typeof(EVT_JMPFL)))
                            && this[i_jump].Flags.Count == 0)
                        {
                            // i_jump is not advanced, because the removal shifts the next event
                            // into i_jump.
                            Remove(this[i_jump], true, false);
                        }
                    }
                }
            }
            // On supprime les else (jmp en fin += jump duo flags)
            List<FF7EventObject> _evts = FindAll(delegate(FF7EventObject pMatch) { return pMatch.IsType(typeof(EVTFLOW_IF)); });
            // Fifth pass, over the EVTFLOW_IF snapshot from its end. An entry is dropped only when
            // _removeEvt stays true; otherwise the same IF is examined again after its condition
            // has grown.
            while (_evts.Count > 0)
            {
                EVTFLOW_IF _evt = (EVTFLOW_IF)_evts[_evts.Count - 1];
                bool _removeEvt = true;
                FF7EventObject _jumpEvt = null;
                FF7EventObject _jumpTo = null;
                FF7EventObject _prevEvt = null;
                if (this.IndexOf(_evt.Id) > 0)
                    _prevEvt = this[this.IndexOf(_evt.Id) - 1];
                FF7EventObject _firstIf = this[this.IndexOf(_evt.Id) + 1];
                if (_evt.Jump > 0)
                {
                    _jumpEvt = this[this.IndexOf(_evt.Jump) - 1];
                    _jumpTo = Get(_evt.Jump);
                }
                else
                {
                    _jumpEvt = this[Count - 1];   // dernier          
                    // _jumpTo est déjà null
                }
                // Le IF doit en suivre un autre avec le même saut
                if ((_prevEvt != null) && (_prevEvt.IsType(typeof(EVTFLOW_IF))))
                {
                    // A preceding IF with the same target is merged into this one with an AND
                    // link, then removed with its incoming jumps moved to this IF.
                    if (((EVTFLOW_IF)_prevEvt).Jump == _evt.Jump)
                    {
                        if (((EVTFLOW_IF)_prevEvt).Condition.link == eventExpressionLink.AND
                            || ((EVTFLOW_IF)_prevEvt).Condition.link == eventExpressionLink.NONE)
                        {
                            // A condition that already holds several expressions is wrapped as one
                            // nested expression beside the previous condition, so its grouping is
                            // kept. Example: this holds [a, b] and the previous holds [c]; the
                            // result is [(a, b), (c)] joined by AND.
                            if (_evt.Condition.exprs.Count > 1)
                            {
                                FlowCondition tmpCondition = _evt.Condition;
                                _evt.Condition = new FlowCondition();
                                _evt.Condition.exprs.Add(new FlowExpression(tmpCondition));
                                _evt.Condition.link = eventExpressionLink.AND;
                                _evt.Condition.exprs.Add(new FlowExpression(((EVTFLOW_IF)_prevEvt).Condition));
                            }
                            else
                            {
                                // A single expression is simply extended with the previous IF's
                                // expressions.
                                _evt.Condition.exprs.AddRange(((EVTFLOW_IF)_prevEvt).Condition.exprs);
                                _evt.Condition.link = eventExpressionLink.AND;
                            }
                        }
                        else
                        {
                            // A previous condition joined by OR is added as one nested expression,
                            // so its OR stays grouped.
                            _evt.Condition.exprs.Add(new FlowExpression(((EVTFLOW_IF)_prevEvt).Condition));
                        }
                        _evt.Condition.link = eventExpressionLink.AND;
                        Remove(_prevEvt, true, true);
                        _removeEvt = false;
                    }
                }
                // On recherche les flags conccernées
                List<Int64> _flaggedByIf = _evt.Flags.FindAll(delegate(Int64 pMatch)
                {
                    // Incoming jumps that come from IFs still waiting in _evts.
                    return Get(pMatch).IsType(typeof(EVTFLOW_IF)) && _evts.Contains(Get(pMatch));
                });
                // Exactly one such IF, here called F, is taken as the other half of an OR.
                if (_flaggedByIf.Count == 1)   // Un else
                {
                    if (this[this.IndexOf(_flaggedByIf[0]) + 1].IsType(typeof(EVT_JMPF))
                        || this[this.IndexOf(_flaggedByIf[0]) + 1].IsType(typeof(EVT_JMPFL)))
                    {
                        // This applies when the event after F is a forward jump that lands on this
                        // IF's first body event, or that shares its target with a forward jump
                        // opening this IF's body.
                        if (((FF7EventObjectFlow)this[this.IndexOf(_flaggedByIf[0]) + 1]).Jump == _firstIf.Id
                            || ((_firstIf.IsType(typeof(EVT_JMPF)) || _firstIf.IsType(typeof(EVT_JMPFL)))
                            && ((FF7EventObjectFlow)_firstIf).Jump == ((FF7EventObjectFlow)this[this.IndexOf(_flaggedByIf[0]) + 1]).Jump))
                        {
                            FF7EventObjectFlow _ifTrue = ((FF7EventObjectFlow)this[this.IndexOf(_flaggedByIf[0]) + 1]);
                            FF7EventObject _ifFalse = Get(_flaggedByIf[0]);
                            // That forward jump is removed and its incoming jumps are passed on.
                            // F's condition is then joined to this one with OR: flat only when
                            // this IF has one expression and F's link is OR or NONE, nested
                            // otherwise.
                            Remove(_ifTrue, true, true);
                            if ((((EVTFLOW_IF)_ifFalse).Condition.link == eventExpressionLink.OR)
                                || (((EVTFLOW_IF)_ifFalse).Condition.link == eventExpressionLink.NONE))
                            {
                                if (_evt.Condition.exprs.Count > 1)
                                {
                                    FlowCondition tmpCondition = _evt.Condition;
                                    _evt.Condition = new FlowCondition();
                                    _evt.Condition.exprs.Add(new FlowExpression(tmpCondition));
                                    _evt.Condition.link = eventExpressionLink.OR;
                                    _evt.Condition.exprs.Add(new FlowExpression(((EVTFLOW_IF)_ifFalse).Condition));
                                }
                                else
                                {
                                    _evt.Condition.exprs.AddRange(((EVTFLOW_IF)_ifFalse).Condition.exprs);
                                    _evt.Condition.link = eventExpressionLink.OR;
                                }
                            }
                            else if (_evt.Condition.exprs.Count > 1)
                            {
                                FlowCondition tmpCondition = _evt.Condition;
                                _evt.Condition = new FlowCondition();
                                _evt.Condition.exprs.Add(new FlowExpression(tmpCondition));
                                _evt.Condition.link = eventExpressionLink.OR;
                                _evt.Condition.exprs.Add(new FlowExpression(((EVTFLOW_IF)_ifFalse).Condition));
                            }
                            else
                            {
                                _evt.Condition.exprs.Add(new FlowExpression(((EVTFLOW_IF)_ifFalse).Condition));
                            }
                            _evt.Condition.link = eventExpressionLink.OR;
                            // Et on nettoie les listes des structures évoluées ya/fi
                            Remove(_ifFalse, true, true);
                            // F is also taken out of the pending list so it is not handled again.
                            _evts.Remove(_ifFalse);
                            _removeEvt = false;
                        }
                    }
                }
                // An IF targeted by several pending IFs is moved nearer the front of _evts so that
                // it is handled after them. Example: with [A, B, C] left, where C has two flags
                // and B has one, _pos goes from 2 to 1 and the list becomes [A, X, B, C], so C and
                // B are handled first.
                if ((_flaggedByIf.Count > 1) && (_evts.Count > 1))
                {
                    // Ce IF est plus important que les autres, il doit donc être évalué en dernier
                    _evts.Remove(_evt);
                    int _pos = _evts.Count - 1;
                    while (_pos > 0 && _evts[_pos].Flags.Count > 1) _pos--;
                    _evts.Insert(_pos, _evt);
                    _removeEvt = false;
                }
                if (_removeEvt) _evts.Remove(_evt);
            }

            // On marque comme ELSE les sauts qui terminent les structures IF
            l_lstIf = FindAll(delegate(FF7EventObject pMatch)
            {
                // Last pass, over every EVTFLOW_IF, starting from the last.
                return (pMatch.IsType(typeof(EVTFLOW_IF)));
            });
            while (l_lstIf.Count > 0)
            {
                FF7EventObjectFlow _evt = (FF7EventObjectFlow)l_lstIf[l_lstIf.Count - 1];
                FF7EventObject _prevEvt = null;
                FF7EventObject _nextEvt = null;
                FF7EventObject _jumpTo = null;
                FF7EventObject _jumpEvt = null;
                if (this.IndexOf(_evt.Id) > 0)
                    _prevEvt = this[this.IndexOf(_evt.Id) - 1];
                _nextEvt = this[this.IndexOf(_evt.Id) + 1];
                if (_evt.Jump > 0)
                {
                    _jumpEvt = this[this.IndexOf(_evt.Jump) - 1];
                    _jumpTo = Get(_evt.Jump);
                }
                else
                {
                    _jumpEvt = this[Count - 1];   // dernier          
                    _jumpTo = null;
                }
                // The jump ending an IF's body is marked ELSE when its target is not the IF's own
                // target.
                if ((_jumpEvt.OpCode == eventOpCodes.EVT_JMPF || _jumpEvt.OpCode == eventOpCodes.EVT_JMPFL)
                    && ((FF7EventJMP)_jumpEvt).Jump != _evt.Jump)
                {
                    _jumpEvt.EventType = eventFlowTypes.ELSE;
                }
                // On supprime l'IF visé
                l_lstIf.Remove(_evt);
            }
        }
        /// <summary>Transform back the '_flow events' into '_jump events'. For example the 'EVTFLOW_IF' event will be decoded into a classic 'EVT_JMPF' event.</summary>
        public void EncodeFlow()
        {
            // On remplace tous les événements ELSE par un saut
            foreach (FF7EventJMP _evt in FindAll(
                delegate(FF7EventObject pMatch) { return pMatch.EventType == eventFlowTypes.ELSE; }
                ))
            {
                // ELSE jumps become plain jumps again and keep their targets.
                _evt.EventType = eventFlowTypes.JMP;
            }
            // En cascade, les ELSE IF sont simples à gérer : ajout d'un EVT standard => IF
            foreach (EVTFLOW_IF _evt in FindAll(
                delegate(FF7EventObject pMatch) { return pMatch.EventType == eventFlowTypes.ELSE_IF; }
                ))
            {
                // An ELSE_IF becomes an IF preceded by a new forward jump with the same target,
                // inserted into the event's own script.
                EVT_JMPF _newObj = new EVT_JMPF();
                _newObj.Jump = _evt.Jump;
                _evt.CurrentScript.Insert(_evt.CurrentScript.IndexOf(_evt.Id), _newObj);
                _evt.EventType = eventFlowTypes.IF;
            }
            // Les REPEAT sont encadrés par deux saut pour pouvoir continuer apres la fin du repeat (sinon le prog bouclerait en permanence
            foreach (EVTFLOW_IF _evt in FindAll(
                delegate(FF7EventObject pMatch) { return pMatch.EventType == eventFlowTypes.REPEAT_UNTIL; }
                ))
            {
                FF7EventObject _jumpEvt = null;
                FF7EventObject _jumpTo = null;
                FF7EventObject _prevEvt = null;
                FF7EventObject _nextEvt = null;
                // REPEAT_UNTIL is laid out as IF, forward jump, backward jump, next event. The
                // backward jump goes to _jumpTo, the IF's old target.
                if (this.IndexOf(_evt.Jump) > 0)
                    _jumpEvt = this[this.IndexOf(_evt.Jump) - 1];
                _jumpTo = Get(_evt.Jump);
                if (this.IndexOf(_evt.Id) > 0)
                    _prevEvt = this[this.IndexOf(_evt.Id) - 1];
                if (this.IndexOf(_evt.Id) < Count - 1)
                    _nextEvt = this[this.IndexOf(_evt.Id) + 1];
                _evt.EventType = eventFlowTypes.IF;
                EVT_JMPB _jumpLoopBegin = new EVT_JMPB();
                // When the IF is the last event, the backward jump is appended, since Insert only
                // accepts an index inside the list.
                if (_nextEvt == null)
                    Add(_jumpLoopBegin);
                else
                    Insert(this.IndexOf(_nextEvt.Id), _jumpLoopBegin);
                _jumpLoopBegin.Jump = _jumpTo.Id;   /// Dernier événement de la boucle
                // On rajoute le saut conditionnel
                EVT_JMPF _jumpLoopCond = new EVT_JMPF();
                // Inserted at the backward jump's index, the forward jump sits between the IF and
                // the backward jump. It leaves for the next event, or for the end when there is
                // none.
                Insert(this.IndexOf(_jumpLoopBegin.Id), _jumpLoopCond);
                if (_nextEvt == null)
                    _jumpLoopCond.JumpToEnd = true;
                else
                    _jumpLoopCond.Jump = _nextEvt.Id;
                // The IF now jumps to the backward jump, and falling through reaches the forward
                // jump.
                _evt.Jump = _jumpLoopBegin.Id;
                // Unless the backward jump targets the IF itself, every other event jumping to the
                // IF is retargeted to the loop start, one event per pass.
                while (_jumpLoopBegin.Jump != _evt.Id
                    && _evt.Flags.Count > (_evt.Flags.IndexOf(_jumpLoopBegin.Id) == -1 ? 0 : 1))
                {
                    ((FF7EventObjectFlow)Get(_evt.Flags[_evt.Flags.IndexOf(_jumpLoopBegin.Id) == 0 ? 1 : 0])).Jump = _jumpLoopBegin.Jump;
                }
            }
            // maintenant toutes les autres structures
            foreach (EVTFLOW_IF _evt in FindAll(
                delegate(FF7EventObject pMatch) { return pMatch.IsType(typeof(EVTFLOW_IF)); }
                ))
            {
                // Each remaining EVTFLOW_IF is spliced out into the events of its EncodedCondition
                // list.
                int _indFlowIf = IndexOf(_evt.Id);
                CEventList _newLst = _evt.EncodedCondition;
                // On s'occupe maintenant des évaluations conditionnelles
                // The body, last in the list, keeps its own jump even when it goes to the end.
                List<FF7EventObject> _newLstConditions = _newLst.FindAll(
                    delegate(FF7EventObject pMatch)
                    { return pMatch.IsType(typeof(FF7EventObjectFlow)) && ((FF7EventObjectFlow)pMatch).JumpToEnd
                        && pMatch != _newLst[_newLst.Count - 1]; }
                    );
                // Condition events that jump to the end are pointed at the IF's own target; the
                // last entry is excluded.
                foreach (FF7EventObjectFlow _evtNewLstConditions in _newLstConditions)
                {
                    _evtNewLstConditions.Jump = _evt.Jump;
                    _evtNewLstConditions.JumpToEnd = _evt.JumpToEnd;
                }
                // Entries 0 to Count-2 take the IF's place in order, and the last entry is not
                // placed here. The indexer hands the IF's incoming jumps to entry Count-2. Entries
                // Count-3 down to 1 are each inserted at the IF's index, so they end up in
                // ascending order. Example with four entries: L2 replaces the IF, L1 goes in front
                // of it, then L0, giving L0 L1 L2.
                this[_indFlowIf] = _newLst[_newLst.Count - 2];
                for (int _newEvtInd = _newLst.Count - 3; _newEvtInd > 0; _newEvtInd--)
                {
                    Insert(_indFlowIf, _newLst[_newEvtInd]);
                }
                if (_newLst.Count > 2)
                {
                    // Entry 0 goes in last with updateParents, so jumps aimed at the entry right
                    // after it now aim at entry 0.
                    Insert(_indFlowIf, _newLst[0], true);
                    // Incoming jumps still held by entry Count-2 that come from outside the
                    // spliced block are moved to entry 0. Anything that jumped to the IF therefore
                    // enters at the start of its condition chain, while jumps from inside the
                    // block stay.
                    List<long> lstFlags = this[_indFlowIf + _newLst.Count - 2].Flags;
                    lstFlags = lstFlags.FindAll(delegate(long pMatch)
                        { return (this.IndexOf(pMatch) < _indFlowIf)
                            || (this.IndexOf(pMatch) > _indFlowIf + _newLst.Count - 2);
                        }
                    );
                    // On met à jour tous les Flags qui pointaient sur l'événement ci-dessus
                    while (lstFlags.Count > 0)
                    {
                        long _flag = lstFlags[0];
                        if (!Contains(_flag))
                        {
                            throw new FF7Exception("[RemoveAt] Illegal flag: this event is targeted by an unknown one!");
                        }
                        FF7EventObjectFlow _jmp = (FF7EventObjectFlow)(this.Get(_flag));
                        if (_jmp.Jump != this[_indFlowIf + _newLst.Count - 2].Id)
                        {
                            throw new FF7Exception("Wrong event?!");
                        }
                        _jmp.Jump = this[_indFlowIf].Id;
                        lstFlags.RemoveAt(0);
                    }
                }
                // Only the script reference of the last entry is set.
                _newLst[_newLst.Count - 1].CurrentScript = this;
                // Actualisation des adresses des événements
                for (int i = 0; i < _newLst.Count; i++)
                {
                    // Count entries from the IF's old index are re-encoded: the Count-1 placed
                    // entries and the event after them.
                    this[_indFlowIf + i].EncodeData();
                }
            }

            // On détermine le type de saut le plus adapté (long ou non ?)
            foreach (FF7EventObjectFlow _evt in FindAll(
                delegate(FF7EventObject pMatch) { return pMatch.IsType(typeof(FF7EventObjectFlow)); }))
            {
                // Sizes each jump. FindAll again gives a separate list, so replacing events inside
                // the loop is allowed. Long forms keep their opcode.
                if (_evt.OpCode == eventOpCodes.EVT_JMPFL || _evt.OpCode == eventOpCodes.EVT_JMPBL
                    || _evt.OpCode == eventOpCodes.EVT_IFUBL || _evt.OpCode == eventOpCodes.EVT_IFSWL || _evt.OpCode == eventOpCodes.EVT_IFUWL)
                {
                    ushort _tmp = _evt.CalculateJump(true);
                    if (_tmp <= UInt16.MaxValue)
                        continue;
                    throw new FF7Exception(string.Format("The jump is far too high for the event {0:X}", (byte)_evt.OpCode));
                }
                else
                {
                    // A short form whose computed jump exceeds 255 is replaced by its long form;
                    // for example, a computed jump of 300 turns EVT_JMPF into EVT_JMPFL. A short
                    // opcode with no long form listed here throws.
                    ushort _tmp = _evt.CalculateJump(false);
                    if (_tmp > Byte.MaxValue)
                    {
                        if (_tmp > UInt16.MaxValue)
                        { throw new FF7Exception(string.Format("The jump is far too high for the event {0:X}", (byte)_evt.OpCode)); }
                        FF7EventObjectFlow _newEvt = null;
                        switch (_evt.OpCode)
                        {
                            case eventOpCodes.EVT_JMPF:
                                _newEvt = new EVT_JMPFL(); break;
                            case eventOpCodes.EVT_JMPB:
                                _newEvt = new EVT_JMPBL(); break;
                            case eventOpCodes.EVT_IFUB:
                                _newEvt = new EVT_IFUBL(); break;
                            case eventOpCodes.EVT_IFSW:
                                _newEvt = new EVT_IFSWL(); break;
                            case eventOpCodes.EVT_IFUW:
                                _newEvt = new EVT_IFUWL(); break;
                            default:
                                throw new FF7Exception(string.Format("The jump is too high for the event {0:X}", (byte)_evt.OpCode));
                        }
                        _newEvt.Params = _evt.Params;
                        _newEvt.Jump = _evt.Jump;
                        _newEvt.JumpToEnd = _evt.JumpToEnd;
                        // The indexer moves the incoming jumps and the target registration onto
                        // the replacement.
                        this[IndexOf(_evt.Id)] = _newEvt;
                    }
                }

            }
        }
        #endregion

        #region Create, Remove, Modify

        /// <summary>Removes the event at <paramref name="p_index" />. Updates the jumps targeting it if <paramref name="p_updateParents" /> is true, and clears its own jump if <paramref name="p_deleteJump" /> is true.</summary>
        /// <param name="p_updateParents">If set to <c>true</c>, all the jumps which are pointing to the removed event will be updated to point at the event just after it.</param>
        /// <param name="p_deleteJump">If set to <c>true</c>, the jump of the removed event is cleared.</param>
        public void RemoveAt(int p_index, bool p_deleteJump, bool p_updateParents)
        {
            // Valid indexes are 0 to Count-1, so an empty list always throws.
            if (p_index < 0 || p_index > Count - 1)
            {
                throw new FF7Exception("Index out of range!");
            }
            // With p_updateParents, every event jumping here must be in this list and aim at this
            // event. Each is retargeted to the next event, or to the end with JumpToEnd set when
            // this event is last. Only Flags[0] is read on each pass, and the loop runs until
            // Flags is empty.
            while (p_updateParents && this[p_index].Flags.Count > 0)
            {
                if (!Contains(this[p_index].Flags[0]))
                {
                    throw new FF7Exception("[RemoveAt] Illegal flag: this event is targeted by an unknown one!");
                }
                FF7EventObjectFlow _jmp = (FF7EventObjectFlow)(this.Get(this[p_index].Flags[0]));
                if (_jmp.Jump != this[p_index].Id)
                {
                    throw new FF7Exception("Wrong event?!");
                }
                _jmp.Jump = (p_index < Count - 1) ? this[p_index + 1].Id : 0;
                _jmp.JumpToEnd = (p_index >= Count - 1);
            }
            // With p_deleteJump, a jump that does not go to the end is checked against this list
            // and set to 0.
            if (p_deleteJump && this[p_index].HasJump)
            {
                FF7EventObjectFlow _evt = (FF7EventObjectFlow)this[p_index];
                if (!_evt.JumpToEnd)
                {
                    if (!Contains(_evt.Jump))
                    {
                        throw new FF7Exception("Illegal Jump value!");
                    }
                    _evt.Jump = 0;
                }
            }
            // Addresses after the removed event drop by its Size. this[p_index] is still the
            // removed event here, because the base removal comes last. For sizes 3, 5, 2 at
            // addresses 0, 3, 8, removing the second leaves 0, 3.
            m_addresses.RemoveAt(p_index);
            for (int i = p_index; i < m_addresses.Count; i++)
            {
                m_addresses[i] -= this[p_index].Size;
            }
            // An event owned by this script is parked in the shared EventsAlone list rather than
            // dropped.
            if (base[p_index].CurrentScript == this
                && this != FF7EventObject.EventsAlone)
                FF7EventObject.EventsAlone.Add(base[p_index]);
            base.RemoveAt(p_index);
        }
        public void Remove(FF7EventObject p_obj, bool p_deleteJump, bool p_updateParents)
        {
            // Locates the event by Id, so an event not in the list gives index -1 and RemoveAt
            // throws.
            RemoveAt(this.IndexOf(p_obj.Id), p_deleteJump, p_updateParents);
        }
        public void Remove(FF7EventObject p_obj)
        {
            // Removes without touching any jump or flag; DecodeFlow uses this to move events while
            // keeping their links.
            Remove(p_obj, false, false);
        }
        public void Add(FF7EventObject p_obj, bool p_updateDestinationJumps)
        {
            // Ids are unique within a list; a repeated Id throws before anything changes.
            if (Contains(p_obj.Id)) throw new FF7Exception("This event already exists!");
            p_obj.CurrentScript = this;
            base.Add(p_obj);
            // Joining this script takes the event off EventsAlone.
            if (this != FF7EventObject.EventsAlone
                && FF7EventObject.EventsAlone.Contains(p_obj))
                FF7EventObject.EventsAlone.Remove(p_obj);
            // With the flag set, every jump that pointed past the end (JumpToEnd) now lands on the
            // appended event.
            if (p_updateDestinationJumps)
            {
                foreach (FF7EventObject _obj in this)
                {
                    FF7EventObjectFlow _flw = _obj as FF7EventObjectFlow;

                    // if the object has a correct jump attribute
                    if (_obj.HasJump && _flw.JumpToEnd)
                    {
                        _flw.Jump = p_obj.Id;
                        _flw.JumpToEnd = false;
                    }
                }
            }
            // The new address is the old last address plus the size of this[Count-2], the event
            // before the new one, since the new one is already appended. Example: a last event at
            // 8 with size 2 gives 10; an empty list gives 0.
            ushort _newAddr = 0;
            if (m_addresses.Count > 0)
            {
                _newAddr = m_addresses[m_addresses.Count - 1];
                _newAddr += this[Count - 2].Size;
            }
            m_addresses.Add(_newAddr);
        }
        public void Add(FF7EventObject p_obj)
        {
            // Appends without touching jumps that point to the end.
            Add(p_obj, false);
        }
        public void Insert(int p_index, FF7EventObject p_obj, bool p_updateParents)
        {
            // p_index must name an existing position, so appending goes through Add.
            if (p_index < 0 || p_index > Count - 1)
            {
                throw new FF7Exception("[FF7EventList:Insert] Index out of range!");
            }
            if (Contains(p_obj.Id))
            {
                throw new FF7Exception("This event already exists!");
            }
            p_obj.CurrentScript = this;
            // Si l'événement inseré cible déjà une référence, il faut la mettre à jour
            if (p_obj.HasJump)
                if (Contains(((FF7EventObjectFlow)p_obj).Jump))
                    if (!Get(((FF7EventObjectFlow)p_obj).Jump).Flags.Contains(p_obj.Id))
                        Get(((FF7EventObjectFlow)p_obj).Jump).Flags.Add(p_obj.Id);
            base.Insert(p_index, p_obj);
            if (this != FF7EventObject.EventsAlone && FF7EventObject.EventsAlone.Contains(p_obj))
                FF7EventObject.EventsAlone.Remove(p_obj);
            // With p_updateParents, jumps to the event now pushed to p_index+1 are moved onto the
            // new event, each checked as in RemoveAt; JumpToEnd is left as it is.
            while (p_updateParents && this[p_index + 1].Flags.Count > 0)
            {
                if (!Contains(this[p_index + 1].Flags[0]))
                {
                    throw new FF7Exception("[RemoveAt] Illegal flag: this event is targeted by an unknown one!");
                }
                FF7EventObjectFlow _jmp = (FF7EventObjectFlow)(this.Get(this[p_index + 1].Flags[0]));
                if (_jmp.Jump != this[p_index + 1].Id)
                {
                    throw new FF7Exception("Wrong event?!");
                }
                _jmp.Jump = p_obj.Id;
            }
            // The new event takes the address where its predecessor ends, or 0 at the front, and
            // every later address grows by its Size. Example: addresses 0, 3, 8 with sizes 3, 5,
            // 2; inserting a 4-byte event at 1 gives 0, 3, 7, 12.
            ushort _newAddr = 0;
            if (p_index > 0)
            {
                _newAddr = m_addresses[p_index - 1];
                _newAddr += this[p_index - 1].Size;
            }
            m_addresses.Insert(p_index, _newAddr);
            for (int i = p_index + 1; i < Count; i++)
            {
                m_addresses[i] += this[p_index].Size;
            }
        }
        public void Insert(int p_index, FF7EventObject p_obj)
        {
            // Inserts without moving existing jumps onto the new event.
            Insert(p_index, p_obj, false);
        }
        /// <summary>
        /// Reading returns the stored event; writing replaces it while keeping the script's links.
        /// </summary>
        public new FF7EventObject this[int p_index]
        {
            get
            {
                return base[p_index];
            }
            set
            {
                // Only an existing index can be written, and the new event's Id must not already
                // be in the list.
                if (p_index < 0 || p_index > Count - 1)
                {
                    throw new FF7Exception("Index out of range!");
                }
                if (Contains(value.Id))
                {
                    throw new FF7Exception("Event <" + value + "> already exists in the script!");
                }
                // The new event starts with empty Flags and collects the old event's. Every jump
                // aimed at the old event is checked, pointed at the new one with JumpToEnd
                // cleared, and recorded.
                value.Flags = new List<long>();
                value.CurrentScript = this;

                while (this[p_index].Flags.Count > 0)
                {
                    if (!Contains(this[p_index].Flags[0]))
                    {
                        throw new FF7Exception("Illegal flag: this event is targeted by an unknown one!");
                    }
                    FF7EventObjectFlow _jmp = (FF7EventObjectFlow)(this.Get(this[p_index].Flags[0]));
                    if (_jmp.Jump != this[p_index].Id)
                    {
                        throw new FF7Exception("Wrong event?!");
                    }
                    _jmp.Jump = value.Id;
                    _jmp.JumpToEnd = false;
                    value.Flags.Add(_jmp.Id);
                }
                // The old event's own jump is cleared, and the new event is registered in its
                // target's Flags if that target is in this list.
                if (this[p_index].HasJump)
                    ((FF7EventObjectFlow)(this[p_index])).Jump = 0;
                if (value.HasJump)
                    if (Contains(((FF7EventObjectFlow)value).Jump))
                        if (!Get(((FF7EventObjectFlow)value).Jump).Flags.Contains(value.Id))
                            Get(((FF7EventObjectFlow)value).Jump).Flags.Add(value.Id);
                // Later addresses shift by the size difference, read before the base slot is
                // overwritten. Example: replacing a 2-byte event with a 3-byte one moves every
                // later address up by 1.
                for (int i = p_index + 1; i < Count; i++)
                {
                    m_addresses[i] -= this[p_index].Size;
                    m_addresses[i] += value.Size;
                }
                // The replaced event, if owned here, goes to EventsAlone, and the new event leaves
                // it.
                if (base[p_index].CurrentScript == this
                && this != FF7EventObject.EventsAlone)
                    FF7EventObject.EventsAlone.Add(base[p_index]);
                base[p_index] = value;
                if (this != FF7EventObject.EventsAlone && FF7EventObject.EventsAlone.Contains(value))
                    FF7EventObject.EventsAlone.Remove(value);
            }
        }
        /// <summary>Removes all the elements from the script. This events must be added to the <c>EventsAlone</c> list.</summary>
        public new void Clear()
        {
            // Every event owned by this script is parked in EventsAlone before both lists are
            // emptied; flags and jumps are left as they are.
            if (this != FF7EventObject.EventsAlone)
            {
                ForEach(delegate(FF7EventObject pEvent)
                {
                    if (pEvent.CurrentScript == this)
                        FF7EventObject.EventsAlone.Add(pEvent);
                });
            }
            base.Clear();
            m_addresses.Clear();
        }
        public new void AddRange(IEnumerable<FF7EventObject> p_collection)
        {
            // Adds one event at a time through Add, so Ids are checked and addresses and ownership
            // are kept. A duplicate Id throws part way through, leaving the earlier events added.
            foreach (FF7EventObject _evt in p_collection)
            {
                this.Add(_evt);
            }
        }

        #endregion
    }
}
