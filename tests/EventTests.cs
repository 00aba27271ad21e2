/*
 * Builds scripts from raw command bytes through CEventList. It checks that decoding resolves each
 * jump operand to a target Id and to the target's Flags, and that encoding gives the same bytes
 * back. It also checks that inserts, removals and replacements keep addresses, length and jumps
 * consistent. The flow tests run DecodeFlow, which merges IFs and jumps into flow IFs with AND or
 * OR conditions and ELSE marks, and EncodeFlow, which turns them back into plain commands before
 * EncodeData. Jumps of hand-built flow IFs are set only after Script, because the Jump setter
 * updates target Flags only for commands already in CurrentScript.
 */
using System.Collections.Generic;
using System.Linq;
using soldier.Events;
using Xunit;

namespace soldier.Tests
{
    /// <summary>
    /// Scripts made of commands and their bytes, decoded, edited and encoded through CEventList.
    /// </summary>
    public class EventTests
    {
        #region Helpers
        /// <summary>
        /// The raw bytes go into Data as they are; Script then decodes them inside a CEventList.
        /// </summary>
        private static T Cmd<T>(params byte[] p_data) where T : FF7EventObject, new()
        {
            T _cmd = new T();
            _cmd.Data = p_data;
            return _cmd;
        }

        /// <summary>
        /// DecodeData runs once every command is added, since jump operands are resolved against
        /// the addresses of the whole list; an operand that lands inside a command throws.
        /// </summary>
        private static CEventList Script(params FF7EventObject[] p_cmds)
        {
            CEventList _script = new CEventList();
            _script.AddRange(p_cmds);
            _script.DecodeData();
            return _script;
        }

        /// <summary>
        /// EncodeData first rewrites each command's Data, jump operands included, from the current
        /// addresses; the result is every Data joined in list order.
        /// </summary>
        private static byte[] Bytes(CEventList p_script)
        {
            p_script.EncodeData();
            return p_script.SelectMany(c => c.Data).ToArray();
        }

        /// <summary>
        /// A flow IF with one comparison of Var[1][5] against a VALUE operand; its jump is assigned
        /// by the tests once the IF sits in a script.
        /// </summary>
        private static EVTFLOW_IF FlowIf(long p_value, eventConditions p_cond)
        {
            EVTFLOW_IF _if = new EVTFLOW_IF();
            _if.Condition.exprs.Add(new FlowExpression(new StrVariables(eventBanks.BANK1, 5),
                new StrVariables(eventBanks.VALUE, p_value), p_cond));
            return _if;
        }

        /// <summary>
        /// Jump operands as CalculateJump counts them: the 6-byte IF at 0 has its operand at 5, so
        /// 5 + 6 = 11; the JMPF at 9 has it at 10, so 10 + 5 = 15; the JMPB at 13 counts back from
        /// itself, 13 - 7 = 6.
        /// </summary>
        private static readonly byte[] SAMPLE = {
            0x14, 0x10, 0x05, 0x03, 0x00, 0x06,     // 0: IF Var[1][5] == 3, else to 11
            0x96, 0x10, 0x05,                       // 6: INC2
            0x10, 0x05,                             // 9: JMPF to 15
            0xB6, 0x01,                             // 11: DIRA
            0x12, 0x07,                             // 13: JMPB to 6
            0xDE };                                 // 15: TURNW

        /// <summary>
        /// The commands of SAMPLE, each built from its own bytes and decoded together.
        /// </summary>
        private static CEventList Sample()
        {
            return Script(Cmd<EVT_IFUB>(0x14, 0x10, 0x05, 0x03, 0x00, 0x06), Cmd<EVT_INC2>(0x96, 0x10, 0x05),
                Cmd<EVT_JMPF>(0x10, 0x05), Cmd<EVT_DIRA>(0xB6, 0x01), Cmd<EVT_JMPB>(0x12, 0x07), Cmd<EVT_TURNW>(0xDE));
        }
        #endregion

        [Fact]
        public void DecodeData_LinksJumpsAndEncodesBackTheSameBytes()
        {
            CEventList _script = Sample();

            // The IF lands on DIRA, the JMPF on TURNW and the JMPB on INC2, at 11, 15 and 6.
            Assert.Equal(_script[3].Id, ((FF7EventIF)_script[0]).Jump);
            Assert.Equal(_script[5].Id, ((FF7EventJMP)_script[2]).Jump);
            Assert.Equal(_script[1].Id, ((FF7EventJMP)_script[4]).Jump);
            // A target's Flags list the Ids of the commands that jump to it; INC2 is reached only
            // by the JMPB.
            Assert.Equal(new List<long> { _script[4].Id }, _script[1].Flags);
            Assert.Equal(new StrVariables(eventBanks.BANK1, 5), ((FF7EventIF)_script[0]).FirstValue);
            // 6 + 3 + 2 + 2 + 2 + 1 bytes.
            Assert.Equal(16u, _script.Length);
            Assert.Equal(SAMPLE, Bytes(_script));
        }

        [Fact]
        public void EveryCommand_RoundTripsItsBytes()
        {
            // One command for each of many opcodes, with signed and unsigned, short and long IF
            // and jump forms; every jump operand must land on the start of a command or Script
            // throws, e.g. the JMPFL lands on TURNW and the JMPBL counts back 8 onto CHMST.
            FF7EventObject[] _cmds = {
                Cmd<EVT_PREQ>(0x04, 0x01, 0x45), Cmd<EVT_PRQSW>(0x05, 0x02, 0x3F),
                Cmd<EVT_IFUBL>(0x15, 0x12, 0x05, 0x06, 0x09, 0x02, 0x00),
                Cmd<EVT_IFSW>(0x16, 0x10, 0x05, 0x00, 0xFE, 0xFF, 0x03, 0x01),
                Cmd<EVT_IFSWL>(0x17, 0x00, 0x00, 0x80, 0xFF, 0x7F, 0x05, 0x02, 0x00),
                Cmd<EVT_IFUW>(0x18, 0x01, 0x34, 0x12, 0x07, 0x00, 0x08, 0x01),
                Cmd<EVT_IFUWL>(0x19, 0x11, 0xFF, 0xFF, 0x01, 0x00, 0x0A, 0x02, 0x00),
                Cmd<EVT_BTMD2>(0x22, 0x01, 0x02, 0x03, 0x04),
                Cmd<EVT_BGSCR>(0x2D, 0x12, 0x03, 0xFF, 0xFF, 0x10, 0x00),
                Cmd<EVT_UC>(0x33, 0x01), Cmd<EVT_WMOVE>(0x51, 0x02, 0x40, 0x01, 0x20, 0x00),
                Cmd<EVT_STITM>(0x58, 0x21, 0x34, 0x12, 0x05), Cmd<EVT_SCRLA>(0x63, 0x01, 0x10, 0x00, 0x03, 0x02),
                Cmd<EVT_SCR2DC>(0x66, 0x12, 0x30, 0xFE, 0xFF, 0x02, 0x00, 0x08, 0x00),
                Cmd<EVT_IDLCK>(0x6D, 0x05, 0x01, 0x01), Cmd<EVT_LSTMP>(0x6E, 0x00, 0x07),
                Cmd<EVT_GETPC>(0x74, 0x02, 0x01, 0x09), Cmd<EVT_PXYZI>(0x75, 0x12, 0x34, 0x02, 0x01, 0x02, 0x03, 0x04),
                Cmd<EVT_INCi>(0x7A, 0x10, 0x05), Cmd<EVT_BITXOR>(0x84, 0x21, 0x03, 0x04),
                Cmd<EVT_AND>(0x8F, 0x10, 0x06, 0xF0), Cmd<EVT_AND2>(0x90, 0x12, 0x06, 0x34, 0x12),
                Cmd<EVT_INC2>(0x96, 0x30, 0x02), Cmd<EVT_TURNGEN>(0xB4, 0x00, 0x80, 0x02, 0x0A, 0x01),
                Cmd<EVT_TURN>(0xB5, 0x01, 0x05, 0x01, 0x08, 0x02), Cmd<EVT_DIRA>(0xB6, 0x03),
                Cmd<EVT_CANIM2>(0xBB, 0x04, 0x00, 0x10, 0x01), Cmd<EVT_ASPED>(0xBD, 0x00, 0x00, 0x01),
                Cmd<EVT_SLINE>(0xD3, 0x12, 0x34, 0x56, 0x00, 0x80, 1, 0, 2, 0, 3, 0, 4, 0, 0xFF, 0xFF),
                Cmd<EVT_CCANM>(0xDC, 0x02, 0x01, 0x01), Cmd<EVT_MULCK>(0xF5, 0x01),
                Cmd<EVT_CHMST>(0xFE, 0x02, 0x09), Cmd<EVT_SPECIAL_CLITM>(0x0F, 0xFF),
                Cmd<EVT_JMPFL>(0x11, 0x05, 0x00), Cmd<EVT_JMPBL>(0x13, 0x08, 0x00),
                Cmd<EVT_TURNW>(0xDE), Cmd<EVT_GAMEOVER>(0xFF) };
            // Taken before encoding, to compare with each Data after Bytes.
            byte[][] _expected = _cmds.Select(c => c.Data).ToArray();
            CEventList _script = Script(_cmds);

            for (int i = 0; i < _cmds.Length; i++)
            {
                // The decoded Size must equal the length of the given bytes, so each command
                // parses exactly its own bytes.
                Assert.Equal(_expected[i].Length, _script[i].Size);
            }
            // Only the rewriting of each Data by EncodeData is used here.
            Bytes(_script);
            for (int i = 0; i < _cmds.Length; i++)
            {
                // The opcode names the failing command in the assertion message.
                Assert.True(_expected[i].SequenceEqual(_script[i].Data), _script[i].OpCode.ToString());
            }
        }

        [Fact]
        public void Edits_KeepAddressesLengthAndJumps()
        {
            CEventList _script = Sample();
            FF7EventObject _if = _script[0], _inc = _script[1], _jmpf = _script[2], _dira = _script[3],
                _jmpb = _script[4], _end = _script[5];

            // An insert inside the IF's span moves the IF's target, the backward jump grows.
            EVT_DIRA _new = Cmd<EVT_DIRA>(0xB6, 0x02);
            // The field is set directly, because this command is never passed through Script's
            // DecodeData.
            _new.EntityId = 2;
            _script.Insert(2, _new);
            Assert.Equal(11, _script.AddressOf(_jmpf.Id));
            Assert.Equal(18u, _script.Length);
            byte[] _bytes = Bytes(_script);
            // The IF's target DIRA now starts at 13, so its operand is 13 - 5 = 8.
            Assert.Equal(0x08, _bytes[5]);
            // The JMPB now stands at 15 and INC2 is still at 6, so it counts back 9.
            Assert.Equal(0x09, _bytes[16]);

            // A removed jump target hands its parents on to the next command.
            _script.RemoveAt(_script.IndexOf(_dira.Id), false, true);
            Assert.Equal(_jmpb.Id, ((FF7EventIF)_if).Jump);
            Assert.Contains(_if.Id, _jmpb.Flags);
            Assert.Equal(13, _script.AddressOf(_jmpb.Id));

            // Without parents to update, only the addresses follow.
            _script.RemoveAt(_script.IndexOf(_new.Id), false, false);
            Assert.Equal(9, _script.AddressOf(_jmpf.Id));
            Assert.Equal(14u, _script.Length);

            // A removed jump leaves its target's Flags.
            _script.RemoveAt(_script.IndexOf(_jmpb.Id), true, true);
            Assert.Empty(_inc.Flags);
            Assert.Equal(_end.Id, ((FF7EventIF)_if).Jump);
            Assert.Equal(new List<long> { _jmpf.Id, _if.Id }, _end.Flags);

            // The last command removed: its parents jump to the end of the script.
            _script.RemoveAt(_script.IndexOf(_end.Id), false, true);
            Assert.True(((FF7EventIF)_if).JumpToEnd);
            Assert.True(((FF7EventJMP)_jmpf).JumpToEnd);

            // A replaced command hands its parents to the new one.
            _script.Add(_end, true);
            EVT_GAMEOVER _over = new EVT_GAMEOVER();
            _script[_script.IndexOf(_end.Id)] = _over;
            Assert.Equal(_over.Id, ((FF7EventIF)_if).Jump);
            Assert.Equal(2, _over.Flags.Count);
            // IF at 0 to 11 gives 11 - 5 = 6; JMPF at 9 to 11 gives 11 - 10 = 1; GAMEOVER at 11.
            Assert.Equal(new byte[] { 0x14, 0x10, 0x05, 0x03, 0x00, 0x06, 0x96, 0x10, 0x05, 0x10, 0x01, 0xFF },
                Bytes(_script));

            // After Clear the IF is listed in the static FF7EventObject.EventsAlone; adding INC2
            // back takes it out of that list and puts it at address 0.
            _script.Clear();
            Assert.Equal(0u, _script.Length);
            Assert.Contains(_if, FF7EventObject.EventsAlone);
            _script.Add(_inc);
            Assert.Equal(0, _script.AddressOf(_inc.Id));
            Assert.DoesNotContain(_inc, FF7EventObject.EventsAlone);
        }

        [Fact]
        public void AddWithUpdate_PointsJumpsToEndAtTheNewCommand()
        {
            // INC2 fills 0 to 2 and the IF 3 to 8; its operand at 8 plus 1 gives 9, the script's
            // length, so it decodes with JumpToEnd.
            CEventList _script = Script(Cmd<EVT_INC2>(0x96, 0x10, 0x05),
                Cmd<EVT_IFUB>(0x14, 0x10, 0x05, 0x03, 0x00, 0x01));
            FF7EventIF _if = (FF7EventIF)_script[1];
            Assert.True(_if.JumpToEnd);

            EVT_TURNW _end = new EVT_TURNW();
            // The new TURNW starts at 9, the old end, so the IF's jump moves to it and the IF's Id
            // joins TURNW's Flags.
            _script.Add(_end, true);

            Assert.False(_if.JumpToEnd);
            Assert.Equal(_end.Id, _if.Jump);
            Assert.Contains(_if.Id, _end.Flags);
        }

        [Fact]
        public void IncI_ShowsItsVariable()
        {
            EVT_INCi _inc = Cmd<EVT_INCi>(0x7A, 0x10, 0x05);
            // Script is needed only to decode the bytes into the fields the text is built from.
            Script(_inc);

            Assert.Equal("Var[1][5]++", EVT_INCi.DataToStringPrototype(_inc));
        }

        [Fact]
        public void InvertCondition_NegatesPairsAndRefusesBitwise()
        {
            // Each pair is inverted both ways and inverting twice gives back the start; AND has no
            // inverse, so InvertCondition throws.
            eventConditions[,] _pairs = {
                { eventConditions.EQUAL, eventConditions.NOT_EQUAL },
                { eventConditions.GREATER, eventConditions.LESS_EQUAL },
                { eventConditions.LESS, eventConditions.GREATER_EQUAL },
                { eventConditions.BIT_ON, eventConditions.BIT_OFF } };
            EVT_IFUB _if = new EVT_IFUB();
            for (int i = 0; i < _pairs.GetLength(0); i++)
            {
                _if.Condition = _pairs[i, 0];
                _if.InvertCondition();
                Assert.Equal(_pairs[i, 1], _if.Condition);
                _if.InvertCondition();
                Assert.Equal(_pairs[i, 0], _if.Condition);
            }
            _if.Condition = eventConditions.AND;
            Assert.Throws<FF7Exception>(() => _if.InvertCondition());
        }

        [Fact]
        public void DecodeData_JumpIntoACommandThrows()
        {
            // The JMPF at 0 has its operand at 1, so 1 + 2 = 3 falls inside INC2, which spans 2 to
            // 4; DecodeJump finds no command there and throws.
            Assert.Throws<FF7Exception>(() => Script(Cmd<EVT_JMPF>(0x10, 0x02), Cmd<EVT_INC2>(0x96, 0x10, 0x05)));
        }

        #region Flow
        /// <summary>
        /// An IFUB comparing Var[1][5] with p_value; p_jump is the raw operand, counted from the
        /// operand byte at the IF's address + 5.
        /// </summary>
        private static FF7EventIF If(byte p_value, byte p_jump)
        {
            return Cmd<EVT_IFUB>(0x14, 0x10, 0x05, p_value, 0x00, p_jump);
        }

        /// <summary>DecodeFlow, then EncodeFlow and EncodeData.</summary>
        private static byte[] FlowRoundTrip(CEventList p_script)
        {
            p_script.DecodeFlow();
            // Makes sure DecodeFlow built a flow IF before EncodeFlow turns it back into commands.
            Assert.IsType<EVTFLOW_IF>(p_script[0]);
            p_script.EncodeFlow();
            return Bytes(p_script);
        }

        [Fact]
        public void DecodeFlow_IfAndIfElse_EncodeBackTheSameBytes()
        {
            // IF Var[1][5] == 3 { INC2 } DIRA
            byte[] _if = { 0x14, 0x10, 0x05, 0x03, 0x00, 0x04, 0x96, 0x10, 0x05, 0xB6, 0x01 };
            // The IF lands on 5 + 4 = 9, DIRA, so the body is INC2 alone and the condition has one
            // expression.
            CEventList _script = Script(If(3, 4), Cmd<EVT_INC2>(0x96, 0x10, 0x05), Cmd<EVT_DIRA>(0xB6, 0x01));
            _script.DecodeFlow();
            EVTFLOW_IF _flow = Assert.IsType<EVTFLOW_IF>(_script[0]);
            Assert.Equal(eventExpressionLink.NONE, _flow.Condition.link);
            Assert.Equal(_script[2].Id, _flow.Jump);
            _script.EncodeFlow();
            Assert.Equal(_if, Bytes(_script));

            // IF { INC2 } ELSE { DIRA } TURNW, then a dead jump after the ELSE jump
            CEventList _else = Script(If(3, 8), Cmd<EVT_INC2>(0x96, 0x10, 0x05), Cmd<EVT_JMPF>(0x10, 0x05),
                Cmd<EVT_JMPF>(0x10, 0x01), Cmd<EVT_DIRA>(0xB6, 0x01), Cmd<EVT_TURNW>(0xDE));
            // The IF lands on DIRA at 13; the first JMPF, at 9, goes to TURNW at 15 and the
            // second, at 11, only to DIRA at 13, so nothing can reach it.
            FF7EventObject _jmp = _else[2];
            _else.DecodeFlow();
            // Six commands become five: the unreachable second JMPF is dropped.
            Assert.Equal(5, _else.Count);
            Assert.Equal(eventFlowTypes.ELSE, _jmp.EventType);
            _else.EncodeFlow();
            // Without the dead jump DIRA is at 11, so 11 - 5 = 6, and the ELSE jump at 9 reaches
            // TURNW at 13, so 13 - 10 = 3.
            Assert.Equal(new byte[] { 0x14, 0x10, 0x05, 0x03, 0x00, 0x06, 0x96, 0x10, 0x05, 0x10, 0x03, 0xB6, 0x01, 0xDE },
                Bytes(_else));

            // A jump that ends the body on the IF's own target is no ELSE.
            CEventList _noElse = Script(If(3, 6), Cmd<EVT_INC2>(0x96, 0x10, 0x05), Cmd<EVT_JMPF>(0x10, 0x01),
                Cmd<EVT_DIRA>(0xB6, 0x01));
            // The JMPF at 9 lands on 10 + 1 = 11, the IF's own target, so it stays a JMP.
            _noElse.DecodeFlow();
            Assert.Equal(eventFlowTypes.JMP, _noElse[2].EventType);
        }

        [Fact]
        public void DecodeFlow_IfAtOrToTheEnd()
        {
            // An IF that is the last command has no body and is dropped.
            CEventList _last = Script(Cmd<EVT_INC2>(0x96, 0x10, 0x05), If(3, 1));
            // The IF at 3 to 8 jumps to 9, the end, with nothing between.
            _last.DecodeFlow();
            Assert.Single(_last);

            // IF to the end whose body is one JMPF to the end: nothing to invert.
            byte[] _jmp = { 0x14, 0x10, 0x05, 0x03, 0x00, 0x03, 0x10, 0x01 };
            // The IF lands on 8, the end, and the JMPF at 6 also on 7 + 1 = 8; the round trip
            // gives the same 8 bytes.
            Assert.Equal(_jmp, FlowRoundTrip(Script(If(3, 3), Cmd<EVT_JMPF>(0x10, 0x01))));

            // IF to the end whose body ends with a JMPFL to the end: no ELSE.
            CEventList _long = Script(If(3, 7), Cmd<EVT_INC2>(0x96, 0x10, 0x05), Cmd<EVT_JMPFL>(0x11, 0x02, 0x00));
            // The JMPFL at 9 counts from its 16-bit operand at 10: 10 + 2 = 12, the end, as the IF
            // does with 5 + 7.
            _long.DecodeFlow();
            Assert.Equal(eventFlowTypes.JMP, _long[2].EventType);

            // A body that starts with a JMPF to the end keeps that jump.
            byte[] _body = { 0x14, 0x10, 0x05, 0x03, 0x00, 0x06, 0x10, 0x05, 0x96, 0x10, 0x05, 0xDE };
            // The IF lands on TURNW at 11; the JMPF at 6 jumps to 7 + 5 = 12, the end, and comes
            // back out unchanged.
            Assert.Equal(_body, FlowRoundTrip(Script(If(3, 6), Cmd<EVT_JMPF>(0x10, 0x05), Cmd<EVT_INC2>(0x96, 0x10, 0x05),
                Cmd<EVT_TURNW>(0xDE))));
        }

        [Fact]
        public void DecodeFlow_AndOr_EncodeInConditionOrder()
        {
            // IF a { IF b { INC2 } } TURNW: one target, so a AND b, listed b first
            CEventList _and = Script(If(1, 10), If(2, 4), Cmd<EVT_INC2>(0x96, 0x10, 0x05), Cmd<EVT_TURNW>(0xDE));
            // Both IFs land on TURNW at 15, from 5 + 10 and 11 + 4, so they merge with AND.
            _and.DecodeFlow();
            EVTFLOW_IF _flow = Assert.IsType<EVTFLOW_IF>(_and[0]);
            Assert.Equal(eventExpressionLink.AND, _flow.Condition.link);
            // Each compared value is held in the Address of the second operand.
            Assert.Equal(new long[] { 2, 1 }, _flow.Condition.exprs.Select(e => e.second.Address));
            _and.EncodeFlow();
            // Conditions are written in list order, so the outer IF now tests 2 and the inner one
            // 1, with the same operands as before.
            Assert.Equal(new byte[] { 0x14, 0x10, 0x05, 0x02, 0x00, 0x0A, 0x14, 0x10, 0x05, 0x01, 0x00, 0x04,
                0x96, 0x10, 0x05, 0xDE }, Bytes(_and));

            // IF a fails to IF b, JMPF to the body, IF b: a OR b
            CEventList _or = Script(If(1, 3), Cmd<EVT_JMPF>(0x10, 0x07), If(2, 4), Cmd<EVT_INC2>(0x96, 0x10, 0x05),
                Cmd<EVT_TURNW>(0xDE));
            // IF a lands on 5 + 3 = 8, the second IF; the JMPF at 6 lands on 7 + 7 = 14, INC2; the
            // second IF lands on 13 + 4 = 17, TURNW: a reaches the body through the JMPF and
            // otherwise b is tried, an OR.
            _or.DecodeFlow();
            _flow = Assert.IsType<EVTFLOW_IF>(_or[0]);
            // The first IF, the JMPF and the second IF become one flow IF, followed by INC2 and
            // TURNW.
            Assert.Equal(3, _or.Count);
            Assert.Equal(eventExpressionLink.OR, _flow.Condition.link);
            _or.EncodeFlow();
            Assert.Equal(new byte[] { 0x14, 0x10, 0x05, 0x02, 0x00, 0x03, 0x10, 0x07, 0x14, 0x10, 0x05, 0x01, 0x00, 0x04,
                0x96, 0x10, 0x05, 0xDE }, Bytes(_or));

            // A flow IF a OR b that fails to IF c, JMPF to the body: every expression is kept.
            EVTFLOW_IF _ab = FlowIf(1, eventConditions.EQUAL), _c = FlowIf(3, eventConditions.EQUAL);
            // _ab already holds a OR b before it is merged with _c.
            _ab.Condition.exprs.Add(FlowIf(2, eventConditions.EQUAL).Condition.exprs[0]);
            _ab.Condition.link = eventExpressionLink.OR;
            _or = Script(_ab, Cmd<EVT_JMPF>(0x10, 0x01), _c, Cmd<EVT_INC2>(0x96, 0x10, 0x05), Cmd<EVT_TURNW>(0xDE));
            // Jumps are assigned after Script, since the Jump setter only records Flags on targets
            // in CurrentScript.
            _ab.Jump = _c.Id;
            ((FF7EventJMP)_or[1]).Jump = _or[3].Id;
            _c.Jump = _or[4].Id;
            _or.DecodeFlow();
            Assert.Equal(3, _or.Count);
            // The merged condition ends up in _c, its own expression before those of _ab.
            Assert.Equal(new long[] { 3, 1, 2 }, _c.Condition.exprs.Select(e => e.second.Address));
        }

        [Fact]
        public void EncodeFlow_ElseIfAndRepeatUntil()
        {
            // IF == 1 { INC2 } ELSE IF == 2 { INC2 } TURNW
            EVTFLOW_IF _first = FlowIf(1, eventConditions.EQUAL), _second = FlowIf(2, eventConditions.EQUAL);
            CEventList _script = Script(_first, Cmd<EVT_INC2>(0x96, 0x10, 0x05), _second,
                Cmd<EVT_INC2>(0x96, 0x10, 0x06), Cmd<EVT_TURNW>(0xDE));
            // Marked ELSE_IF, _second makes EncodeFlow end the first body with a jump past the
            // second one.
            _first.Jump = _second.Id;
            _second.Jump = _script[4].Id;
            _second.EventType = eventFlowTypes.ELSE_IF;
            _script.EncodeFlow();
            // The added JMPF at 9 reaches TURNW at 10 + 10 = 20; the first IF lands on the second
            // at 5 + 6 = 11, and the second on 16 + 4 = 20.
            Assert.Equal(new byte[] { 0x14, 0x10, 0x05, 0x01, 0x00, 0x06, 0x96, 0x10, 0x05, 0x10, 0x0A,
                0x14, 0x10, 0x05, 0x02, 0x00, 0x04, 0x96, 0x10, 0x06, 0xDE }, Bytes(_script));

            // REPEAT { INC2 DIRA } UNTIL Var[1][5] > 3; TURNW
            EVTFLOW_IF _until = FlowIf(3, eventConditions.GREATER);
            _script = Script(Cmd<EVT_INC2>(0x96, 0x10, 0x05), Cmd<EVT_DIRA>(0xB6, 0x01), _until, Cmd<EVT_TURNW>(0xDE));
            // Marked REPEAT_UNTIL, the IF points back at INC2, the start of the loop.
            _until.Jump = _script[0].Id;
            _until.EventType = eventFlowTypes.REPEAT_UNTIL;
            _script.EncodeFlow();
            // The commands put for a flow IF are encoded where they stand, before EncodeData.
            Assert.Equal(new byte[] { 0x14, 0x10, 0x05, 0x03, 0x02, 0x03 }, _script[2].Data);
            // The IF at 5 lands on 10 + 3 = 13, the JMPB, which counts back 13 to INC2 at 0;
            // falling through reaches the JMPF at 11, which goes to 12 + 3 = 15, TURNW.
            Assert.Equal(new byte[] { 0x96, 0x10, 0x05, 0xB6, 0x01, 0x14, 0x10, 0x05, 0x03, 0x02, 0x03,
                0x10, 0x03, 0x12, 0x0D, 0xDE }, Bytes(_script));
        }

        [Fact]
        public void EncodeFlow_LongJumpsPastByteRange()
        {
            // IF { 16 SLINE, JMPF } 16 SLINE TURNW: both jumps pass 255 bytes
            List<FF7EventObject> _cmds = new List<FF7EventObject> { FlowIf(1, eventConditions.EQUAL) };
            // The IF stands at 0, the JMPF at 17, SLINEs at 1 to 16 and 18 to 33, TURNW at 34.
            for (int i = 0; i < 33; i++)
            {
                _cmds.Add(i == 16 ? (FF7EventObject)Cmd<EVT_JMPF>(0x10, 0x01) : Cmd<EVT_SLINE>(new byte[16]));
                // Each SLINE starts from sixteen zero bytes, so its first byte is set to its
                // opcode value.
                _cmds[i + 1].Data[0] = (byte)_cmds[i + 1].OpCode;
            }
            _cmds.Add(Cmd<EVT_TURNW>(0xDE));
            CEventList _script = Script(_cmds.ToArray());
            ((FF7EventObjectFlow)_cmds[0]).Jump = _cmds[18].Id;
            ((FF7EventObjectFlow)_cmds[17]).Jump = _cmds[34].Id;

            // Both jumps need more than a byte, so EncodeFlow picks the long forms IFUBL and
            // JMPFL.
            _script.EncodeFlow();
            byte[] _bytes = Bytes(_script);

            Assert.IsType<EVT_IFUBL>(_script[0]);
            Assert.IsType<EVT_JMPFL>(_script[17]);
            // IFUBL is 7 bytes and JMPFL 3, so the IF's target is at 7 + 256 + 3 = 266; its 16-bit
            // operand starts at 5, giving 261.
            Assert.Equal(7 + 256 + 3 - 5, _bytes[5] + 256 * _bytes[6]);
            // The JMPFL at 263 has its operand at 264 and TURNW is at 266 + 256 = 522, giving 258.
            Assert.Equal(7 + 256 + 3 + 256 - (7 + 256 + 1), _bytes[7 + 256 + 1] + 256 * _bytes[7 + 256 + 2]);
        }
        #endregion
    }
}
