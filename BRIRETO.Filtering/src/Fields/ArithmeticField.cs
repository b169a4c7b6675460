/*
 * Computes a value by applying add, subtract, multiply or divide to the results of two child
 * fields for the same item. The operation is compiled once in the constructor into a small dynamic
 * method, and Get calls that method on every read.
 */
using System;
using System.Reflection;
using System.Reflection.Emit;

namespace BRIRETO.Filtering.Fields
{
    public class ArithmeticField<T, TValue> : Field<T, TValue>
    {
        /// <summary>
        /// Gives the shape of the emitted method: two operands in, one result out.
        /// </summary>
        public delegate TValue OperationCallback(TValue num1, TValue num2);


        private readonly Field<T, TValue> _first;
        private readonly Field<T, TValue> _second;
        private readonly ArithmeticOperation _arithmeticOperation;
        private OperationCallback _operation;

        public ArithmeticField(Field<T, TValue> first, ArithmeticOperation op, Field<T, TValue> second)
        {
            this._first = first;
            this._second = second;
            this._arithmeticOperation = op;
            this.SetCallbacks();
        }

        public override TValue Get(T item)
        {
            TValue value1 = this._first.Get(item);
            // With no second field, the node passes the first value through unchanged.
            if (this._second == null)
            {
                return value1;
            }

            TValue value2 = this._second.Get(item);
            return this._operation(value1, value2);
        }

        protected void SetCallbacks()
        {
            Type thisType = typeof(ArithmeticField<T, TValue>);
            // The final true lets the emitted code skip visibility checks; the method is tied to
            // this class.
            DynamicMethod dynRead = new DynamicMethod("ReadCB", MethodAttributes.Static | MethodAttributes.Public,
              CallingConventions.Standard, typeof(TValue), new[] { typeof(TValue), typeof(TValue) },
              thisType, true);

            ILGenerator ilgen = dynRead.GetILGenerator();
            ilgen.Emit(OpCodes.Ldarg_0);
            ilgen.Emit(OpCodes.Ldarg_1);
            // Add is the fallback, so any operation not listed in the switch adds.
            OpCode opC = OpCodes.Add;

            switch (this._arithmeticOperation)
            {
                case ArithmeticOperation.Div:
                    // IL div on integers truncates, so 7 and 2 give 3, and an integer zero divisor
                    // throws DivideByZeroException; add, sub and mul are unchecked and wrap on
                    // overflow.
                    opC = OpCodes.Div;
                    break;
                case ArithmeticOperation.Mult:
                    opC = OpCodes.Mul;
                    break;
                case ArithmeticOperation.Sub:
                    opC = OpCodes.Sub;
                    break;
            }

            ilgen.Emit(opC);

            ilgen.Emit(OpCodes.Ret);
            this._operation = dynRead.CreateDelegate(typeof(OperationCallback)) as OperationCallback;
        }

        public override string ToString()
        {
            return $"{this._first} {this._arithmeticOperation} {this._second}";
        }
    }
}
