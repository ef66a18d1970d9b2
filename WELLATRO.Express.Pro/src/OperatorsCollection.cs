/*
 * Keeps a list of operator objects together with a table that maps each operator's runtime type to
 * an integer priority, and lets callers slot new operators into that numeric ordering. The
 * list-taking constructor fills the list and seeds the table, while the parameterless one leaves
 * both empty. The insert methods read an existing type's priority, optionally shift other entries
 * up by one, then go through Add, which appends the operator and records its priority. Appends
 * through List fire OperatorAdd, so subscribers learn each added operator's Name.
 */
using WELLATRO.Express.Pro.Operators;
using WELLATRO.Express.Pro.Exceptions;
using System;
using System.Collections.Generic;
using System.Collections;

namespace WELLATRO.Express.Pro
{
    public class OperatorsCollection : CollectionBase
    {
        internal event AddEventHandler OperatorAdd;
        internal delegate void AddEventHandler(string NewName);

        /// <summary>
        /// Keyed by concrete type, so two operator instances of the same class share one priority.
        /// </summary>
        internal Dictionary<System.Type, int> Precedence = new Dictionary<System.Type, int>();

        internal OperatorsCollection()
        {
        }

        internal OperatorsCollection(IList list)
        {
            // Filling InnerList directly skips OnInsert, so no OperatorAdd events fire for these
            // initial operators.
            this.InnerList.AddRange(list);
            this.Precedence.Add(typeof(PlusModifier), 14);
            this.Precedence.Add(typeof(MinusModifier), 14);
            this.Precedence.Add(typeof(PlusOperator), 10);
            this.Precedence.Add(typeof(MinusOperator), 10);
            this.Precedence.Add(typeof(MultiplyOperator), 11);
            this.Precedence.Add(typeof(DivideOperator), 11);
            this.Precedence.Add(typeof(ModulusOperator), 11);
            this.Precedence.Add(typeof(PowerOperator), 12);
            this.Precedence.Add(typeof(IsLessThanOperator), 9);
            this.Precedence.Add(typeof(IsGreaterThanOperator), 9);
            this.Precedence.Add(typeof(IsEqualToOperator), 8);
            this.Precedence.Add(typeof(IsBasicEqualToOperator), 8);
            this.Precedence.Add(typeof(IsNotEqualToOperator), 8);
            this.Precedence.Add(typeof(IsBasicNotEqualToOperator), 8);
            this.Precedence.Add(typeof(IsLessThanOrEqualToOperator), 9);
            this.Precedence.Add(typeof(IsGreaterThanOrEqualToOperator), 9);
            this.Precedence.Add(typeof(AndOperator), 4);
            this.Precedence.Add(typeof(OrOperator), 3);
            this.Precedence.Add(typeof(NotOperator), 13);
            this.Precedence.Add(typeof(AndBasicOperator), 4);
            this.Precedence.Add(typeof(OrBasicOperator), 3);
            this.Precedence.Add(typeof(NotBasicOperator), 13);
            this.Precedence.Add(typeof(XorOperator), 3);
            this.Precedence.Add(typeof(BitwiseAndOperator), 7);
            this.Precedence.Add(typeof(BitwiseInclusiveOrOperator), 5);
            this.Precedence.Add(typeof(BitwiseExclusiveOrOperator), 6);
            this.Precedence.Add(typeof(BitwiseCompliment), 13);
        }

        public int GetPriority(System.Type operatorType)
        {
            // -1 marks a type with no entry; the insert methods treat it as not found.
            int priority = -1;
            if (this.Precedence.ContainsKey(operatorType))
            {
                priority = this.Precedence[operatorType];
            }
            return priority;
        }

        internal int Add(Operator oper, int priority)
        {
            // List.Add runs OnInsert before storing, so the event fires and a non-Operator value
            // would be rejected by the cast there.
            int index = this.List.Add(oper);
            // Dictionary.Add throws if this type already has a priority.
            this.Precedence.Add(oper.GetType(), priority);
            return index;
        }

        public void InsertAfterPrecedence(Operator newOperator, System.Type existingOperatorType)
        {
            int priority = this.GetPriority(existingOperatorType);
            if (priority == -1)
            {
                throw new PrecedenceNotFoundException(existingOperatorType.Name);
            }
            List<System.Type> lstUpdates = new List<System.Type>();
            // Entries are collected first and changed afterwards because the dictionary cannot be
            // modified while its keys are being enumerated.
            foreach (System.Type oType in this.Precedence.Keys)
            {
                // With PlusOperator at 10, every entry at 10 or above rises by one (Plus and Minus
                // to 11, Multiply to 12), and the new operator takes 10, one below the existing
                // type.
                if (this.Precedence[oType] >= priority)
                {
                    lstUpdates.Add(oType);
                }
            }
            foreach (System.Type oType in lstUpdates)
            {
                this.Precedence[oType] = this.Precedence[oType] + 1;
            }
            this.Add(newOperator, priority);
        }

        public void InsertBeforePrecedence(Operator newOperator, System.Type existingOperatorType)
        {
            int priority = this.GetPriority(existingOperatorType);
            if (priority == -1)
            {
                throw new PrecedenceNotFoundException(existingOperatorType.Name);
            }
            List<System.Type> lstUpdates = new List<System.Type>();
            foreach (System.Type oType in this.Precedence.Keys)
            {
                // Strictly greater: with PlusOperator at 10, Plus stays 10, Multiply moves from 11
                // to 12, and the new operator takes 11, one above the existing type.
                if (this.Precedence[oType] > priority)
                {
                    lstUpdates.Add(oType);
                }
            }
            foreach (System.Type oType in lstUpdates)
            {
                this.Precedence[oType] = this.Precedence[oType] + 1;
            }
            this.Add(newOperator, priority + 1);
        }

        public void InsertAtPrecedence(Operator newOperator, System.Type existingOperatorType)
        {
            int priority = this.GetPriority(existingOperatorType);
            if (priority == -1)
            {
                throw new PrecedenceNotFoundException(existingOperatorType.Name);
            }
            // No shifting: the new operator simply shares the existing type's number.
            this.Add(newOperator, priority);
        }

        public Operator this[int index]
        {
            get
            {
                return (Operator)this.List[index];
            }
            set
            {
                // A type not yet in the table inherits the replaced operator's priority and the
                // old type's entry is dropped; if the new type already has an entry, both entries
                // stay as they are.
                if (!this.Precedence.ContainsKey(value.GetType()))
                {
                    this.Precedence.Add(value.GetType(), this.GetPriority(this.InnerList[index].GetType()));
                    this.Precedence.Remove(this.InnerList[index].GetType());
                }
                // Writing InnerList directly means no OperatorAdd event is raised for a
                // replacement.
                this.InnerList[index] = value;
            }
        }

        protected override void OnInsert(int index, object value)
        {
            Operator op = (Operator)value;
            this.RaiseOperatorAddEvent(op.Name);
        }

        private void RaiseOperatorAddEvent(string NewName)
        {
            // The event is null when nothing has subscribed.
            if (this.OperatorAdd != null)
            {
                this.OperatorAdd(NewName);
            }
        }

        public int IndexOf(Operator oper)
        {
            // Lookups go through ArrayList, which compares items with Equals.
            return this.InnerList.IndexOf(oper);
        }

        public bool Contains(Operator oper)
        {
            return this.InnerList.Contains(oper);
        }
    }
}
