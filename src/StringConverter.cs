using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;

namespace SysaVan
{
    /// <summary>
    /// Maps imported text to typed values and merges value types pairwise so that a whole column
    /// can settle on one type.
    /// </summary>
    public static class StringConverter
    {
        /// <summary>
        /// Lookup table of [first type][second type] giving the common type. It is built once by
        /// FillTypeMatrix and never changed afterwards.
        /// </summary>
        private static Dictionary<Type, Dictionary<Type, Type>> dictTypes;
        /// <summary>
        /// Guards the one-time build of dictTypes.
        /// </summary>
        private static object m_typeMatrixLock = new object();
        /// <summary>
        /// ConvertString if the trend is being interpreted from a file
        /// Special treatment compared to ConvertString because the rectangle
        /// data points in the header are text
        /// </summary>
        /// <param name="firstRow"> This is the tag, so make it a string</param>
        /// <param name="convertedValue"> The value is returned as an object</param>
        /// <returns> THe type of the converted value is returned as type</returns>
        public static Type ConvertStringTN(this string value, out object convertedValue, bool firstRow)
        {
            //Having first used ConvertString we know that the type will be
            //Either Double or DateTime or String for bool or char
            //so assume type is double and try to convert to double (and return bool)
            //if this fails take the type as a DateTime (and return bool)
            //even if that fails then return NaN as a double
            double doubleValue;
            DateTime dateValue;

            // The tag row is kept as text whatever it contains, so a numeric tag is never turned
            // into a number.
            if (firstRow)
            {
                convertedValue = value;
                return typeof(string);
            }
            else if (Double.TryParse(value, NumberStyles.Float | NumberStyles.AllowThousands, CultureInfo.InvariantCulture, out doubleValue))
            {
                convertedValue = doubleValue;
                return typeof(double);
            }
            else if (DateTime.TryParse(value, CultureInfo.InvariantCulture, DateTimeStyles.None, out dateValue))
            {
                convertedValue = dateValue;
                return typeof(DateTime);
            }
            else
            {
                convertedValue = Double.NaN;
                return typeof(Double);
            }
   
        }
        /// <summary>
        /// Produce the converted value from the string using the invariant culture
        /// </summary>
        public static Type ConvertString(this string value, out object convertedValue)
        {
            //It is now assumed that all arguments are Invariant culture strings
            //Because writing CSV files now uses this culture only
            //Convert to a numeric first - will accept lots of different things
            //If DateTime is convertible to double then we will not know that it 
            //is a DateTime and not a Double - and we lose the ht and low frequencies
            //If this is a problem for any reason we will have to make it a property
            byte byteValue;
            double doubleValue;
            ulong ulongValue;
            long longValue;
            int intValue;
            short shortValue;
   
            bool boolValue;
            char charValue;
            DateTime dateValue;

            // Order matters: each test takes the narrowest type first, so "200" gives byte, "-5"
            // or "300" gives short (byte rejects both), and "40000" gives int. If the order
            // changes, a column's values come back as wider types than they need.
            if (Byte.TryParse(value, out byteValue))
            {
                convertedValue = byteValue;
                return typeof(byte);
            }
            else if (Int16.TryParse(value, out shortValue))
            {
                convertedValue = shortValue;
                return typeof(short);
            }
            else if (Int32.TryParse(value, out intValue))
            {
                convertedValue = intValue;
                return typeof(int);
            }
            else if (Int64.TryParse(value, out longValue))
            {
                convertedValue = longValue;
                return typeof(long);
            }
            else if (UInt64.TryParse(value, out ulongValue))
            {
                convertedValue = ulongValue;
                return typeof(UInt64);
            }

           else if (Double.TryParse(value, NumberStyles.Float | NumberStyles.AllowThousands, CultureInfo.InvariantCulture, out doubleValue))
            {
                convertedValue = doubleValue;
                return typeof(double);
            }

            else if (Boolean.TryParse(value, out boolValue))
            {
                convertedValue = boolValue;
                return typeof(bool);
            }
            else if (Char.TryParse(value, out charValue))
            {
                convertedValue = charValue;
                return typeof(char);
            }
            else if (DateTime.TryParse(value, CultureInfo.InvariantCulture, DateTimeStyles.None, out dateValue))
            {
                convertedValue = dateValue;
                return typeof(DateTime);
            }
            else
            {
                convertedValue = value;
                return typeof(string);
            }
  
        }
        /// <summary>
        /// FInd the common type of two types!!
        /// </summary>
        public static Type FindCommonType(Type typeA, Type typeB)
        {
            // Must run before any lookup, because dictTypes stays null until the first call.
            FillTypeMatrix();
            // Any type outside the table, such as float as the first argument, falls back to
            // string. That fallback always gives a type able to hold any value.
            if (!dictTypes.ContainsKey(typeA))
            {
                return typeof(string);
            }
            if (!dictTypes[typeA].ContainsKey(typeB))
            {
                return typeof(string);
            }
            // For example: byte and int give int; byte and ulong give ulong; long and ulong give
            // double, since a long may be negative; int and double give double; bool and int give
            // string; DateTime and DateTime give DateTime.
            return dictTypes[typeA][typeB];
        }

        //Would like this to be within static constructor - but exceptions are thrown
        //when exceptions are thrown within static constructors!
        private static void FillTypeMatrix()
        {
            // The lock makes concurrent first callers build the table only once. dictTypes is
            // assigned before it is filled, so the null check is only safe inside this lock.
            lock (m_typeMatrixLock)
            {
                // Every call after the first skips the build and only pays for the lock.
                if (dictTypes == null)
                {
                    dictTypes = new Dictionary<Type, Dictionary<Type, Type>>();
                    Dictionary<Type, Type> dictByte = new Dictionary<Type, Type>();
                    dictByte.Add(typeof(byte), typeof(byte));
                    dictByte.Add(typeof(short), typeof(short));
                    dictByte.Add(typeof(int), typeof(int));
                    dictByte.Add(typeof(long), typeof(long));
                    dictByte.Add(typeof(ulong), typeof(ulong));
                    dictByte.Add(typeof(double), typeof(double));
                    // Mixing a number with a flag, character or date has no numeric common type,
                    // so every such pair falls back to string.
                    dictByte.Add(typeof(bool), typeof(string));
                    dictByte.Add(typeof(char), typeof(string));
                    dictByte.Add(typeof(DateTime), typeof(string));
                    dictByte.Add(typeof(string), typeof(string));
                    dictTypes.Add(typeof(byte), dictByte);
                    Dictionary<Type, Type> dictShort = new Dictionary<Type, Type>();
                    dictShort.Add(typeof(byte), typeof(short));
                    dictShort.Add(typeof(short), typeof(short));
                    dictShort.Add(typeof(int), typeof(int));
                    dictShort.Add(typeof(long), typeof(long));
                    dictShort.Add(typeof(ulong), typeof(double));
                    dictShort.Add(typeof(double), typeof(double));
                    dictShort.Add(typeof(bool), typeof(string));
                    dictShort.Add(typeof(char), typeof(string));
                    dictShort.Add(typeof(DateTime), typeof(string));
                    dictShort.Add(typeof(string), typeof(string));
                    dictTypes.Add(typeof(short), dictShort);
                    Dictionary<Type, Type> dictInt = new Dictionary<Type, Type>();
                    dictInt.Add(typeof(byte), typeof(int));
                    dictInt.Add(typeof(short), typeof(int));
                    dictInt.Add(typeof(int), typeof(int));
                    dictInt.Add(typeof(long), typeof(long));
                    dictInt.Add(typeof(ulong), typeof(double));
                    dictInt.Add(typeof(double), typeof(double));
                    dictInt.Add(typeof(bool), typeof(string));
                    dictInt.Add(typeof(char), typeof(string));
                    dictInt.Add(typeof(DateTime), typeof(string));
                    dictInt.Add(typeof(string), typeof(string));
                    dictTypes.Add(typeof(int), dictInt);
                    Dictionary<Type, Type> dictLong = new Dictionary<Type, Type>();
                    dictLong.Add(typeof(byte), typeof(long));
                    dictLong.Add(typeof(short), typeof(long));
                    dictLong.Add(typeof(int), typeof(long));
                    dictLong.Add(typeof(long), typeof(long));
                    dictLong.Add(typeof(ulong), typeof(double));
                    dictLong.Add(typeof(double), typeof(double));
                    dictLong.Add(typeof(bool), typeof(string));
                    dictLong.Add(typeof(char), typeof(string));
                    dictLong.Add(typeof(DateTime), typeof(string));
                    dictLong.Add(typeof(string), typeof(string));
                    dictTypes.Add(typeof(long), dictLong);
                    // Unlike the other rows, this row also has entries for float and decimal. That
                    // makes (ulong, float) give float, while (float, ulong) gives string because
                    // float has no row of its own.
                    Dictionary<Type, Type> dictULong = new Dictionary<Type, Type>();
                    dictULong.Add(typeof(byte), typeof(ulong));
                    dictULong.Add(typeof(short), typeof(double));
                    dictULong.Add(typeof(int), typeof(double));
                    dictULong.Add(typeof(long), typeof(double));
                    dictULong.Add(typeof(ulong), typeof(ulong));
                    dictULong.Add(typeof(float), typeof(float));
                    dictULong.Add(typeof(double), typeof(double));
                    dictULong.Add(typeof(decimal), typeof(decimal));
                    dictULong.Add(typeof(bool), typeof(string));
                    dictULong.Add(typeof(char), typeof(string));
                    dictULong.Add(typeof(DateTime), typeof(string));
                    dictULong.Add(typeof(string), typeof(string));
                    dictTypes.Add(typeof(ulong), dictULong);
                    Dictionary<Type, Type> dictDouble = new Dictionary<Type, Type>();
                    dictDouble.Add(typeof(byte), typeof(double));
                    dictDouble.Add(typeof(short), typeof(double));
                    dictDouble.Add(typeof(int), typeof(double));
                    dictDouble.Add(typeof(long), typeof(double));
                    // A ulong mixed with double becomes double. Very large ulong values then lose
                    // their lower digits.
                    dictDouble.Add(typeof(ulong), typeof(double));
                    dictDouble.Add(typeof(double), typeof(double));
                    dictDouble.Add(typeof(bool), typeof(string));
                    dictDouble.Add(typeof(char), typeof(string));
                    dictDouble.Add(typeof(DateTime), typeof(string));
                    dictDouble.Add(typeof(string), typeof(string));
                    dictTypes.Add(typeof(double), dictDouble);
                    Dictionary<Type, Type> dictBool = new Dictionary<Type, Type>();
                    dictBool.Add(typeof(byte), typeof(string));
                    dictBool.Add(typeof(short), typeof(string));
                    dictBool.Add(typeof(int), typeof(string));
                    dictBool.Add(typeof(long), typeof(string));
                    dictBool.Add(typeof(ulong), typeof(string));
                    dictBool.Add(typeof(double), typeof(string));
                    dictBool.Add(typeof(bool), typeof(bool));
                    dictBool.Add(typeof(char), typeof(string));
                    dictBool.Add(typeof(DateTime), typeof(string));
                    dictBool.Add(typeof(string), typeof(string));
                    dictTypes.Add(typeof(bool), dictBool);
                    Dictionary<Type, Type> dictChar = new Dictionary<Type, Type>();
                    dictChar.Add(typeof(byte), typeof(string));
                    dictChar.Add(typeof(short), typeof(string));
                    dictChar.Add(typeof(int), typeof(string));
                    dictChar.Add(typeof(long), typeof(string));
                    dictChar.Add(typeof(ulong), typeof(string));
                    dictChar.Add(typeof(double), typeof(string));
                    dictChar.Add(typeof(bool), typeof(string));
                    dictChar.Add(typeof(char), typeof(char));
                    dictChar.Add(typeof(DateTime), typeof(string));
                    dictChar.Add(typeof(string), typeof(string));
                    dictTypes.Add(typeof(char), dictChar);
                    Dictionary<Type, Type> dictDateTime = new Dictionary<Type, Type>();
                    dictDateTime.Add(typeof(byte), typeof(string));
                    dictDateTime.Add(typeof(short), typeof(string));
                    dictDateTime.Add(typeof(int), typeof(string));
                    dictDateTime.Add(typeof(long), typeof(string));
                    dictDateTime.Add(typeof(ulong), typeof(string));
                    dictDateTime.Add(typeof(double), typeof(string));
                    dictDateTime.Add(typeof(bool), typeof(string));
                    dictDateTime.Add(typeof(char), typeof(string));
                    dictDateTime.Add(typeof(DateTime), typeof(DateTime));
                    dictDateTime.Add(typeof(string), typeof(string));
                    dictTypes.Add(typeof(DateTime), dictDateTime);
                    Dictionary<Type, Type> dictString = new Dictionary<Type, Type>();
                    dictString.Add(typeof(byte), typeof(string));
                    dictString.Add(typeof(short), typeof(string));
                    dictString.Add(typeof(int), typeof(string));
                    dictString.Add(typeof(long), typeof(string));
                    dictString.Add(typeof(ulong), typeof(string));
                    dictString.Add(typeof(double), typeof(string));
                    dictString.Add(typeof(bool), typeof(string));
                    dictString.Add(typeof(char), typeof(string));
                    dictString.Add(typeof(DateTime), typeof(string));
                    dictString.Add(typeof(string), typeof(string));
                    dictTypes.Add(typeof(string), dictString);
                }
            }
        }
    }
}
