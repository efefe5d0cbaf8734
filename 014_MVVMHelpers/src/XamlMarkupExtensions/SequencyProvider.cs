using System;
using System.Collections;
using System.Windows.Markup;

namespace MVVMHelpers.XamlMarkupExtensions
{
    /// <summary>
    /// Provide mathematic sequency
    /// </summary>
    /// <example>
    /// Default type of element in sequency is double.
    /// For double:
    /// <control:MyUserControl MyCollectionKeyPoihts="{local:SequencyProvider 5, 50}"/> -> Collection {5, 10, 15, 20, 25, 30, 35, 40, 45, 50}
    /// <control:MyUserControl MyCollectionKeyPoihts="{local:SequencyProvider 5, 15}"/> -> Collection {5,10,15}
    /// <control:MyUserControl MyCollectionKeyPoihts="{local:SequencyProvider 5, 15,0.5}"/> -> Collection {5, 5.5, 6,  6.5, 7, 7.5, 8,  8.5, 9, 9.5, 10, 10.5, 11, 11.5, 12, 12.5, 13, 13.5, 14, 14.5, 15}
    /// 
    /// For other type like Int you must tell about it to CoreBase. Example below.
    /// <control:MyUserControl MyCollectionKeyPoihts="{local:SequencyProvider 5, 15, SequencyNumberType={x:Type sys:Int32}}"/> -> type of each element will be int
    /// </example>
    /// <remarks>
    /// set in xaml:
    /// xmlns:sys="clr-namespace:System;assembly=mscorlib"
    /// </remarks>
    public class SequencyProvider : MarkupExtension
    {
        /// <summary>
        /// Parameterless constructor for property syntax; the properties are then set by name.
        /// </summary>
        public SequencyProvider()
        {

        }


        /// <summary>
        /// Positional start and end, as in {local:SequencyProvider 5, 15}.
        /// </summary>
        public SequencyProvider(object initialValue, object endValue) : this(initialValue, endValue, null, null)
        {
        }

        /// <summary>
        /// Positional start, end and step, as in {local:SequencyProvider 5, 15, 0.5}.
        /// </summary>
        public SequencyProvider(object initialValue, object endValue, object step) : this(initialValue, endValue, step, null)
        {
        }

        /// <summary>
        /// User parameters constructor
        /// </summary>
        /// <param name="initialValue">Start value. Required</param>
        /// <param name="endValue">End value. Required</param>
        /// <param name="step">Step. Default 1 (for double).</param>
        /// <param name="sequencyNumberType">Numers types. Distinguishable double, float, Int, etc.</param>
        public SequencyProvider(object initialValue, object endValue, object step, Type sequencyNumberType)
        {
            InitialValue = initialValue;
            EndValue = endValue;
            Step = step;
            SequencyNumberType = sequencyNumberType;
        }

        /// <summary>
        /// User parameters constructor
        /// </summary>
        /// <param name="initialValue">Start value. Required</param>
        /// <param name="count">Lenght of the sequency. Required.</param>
        /// <param name="step">Step. Default 1 (for double).</param>
        /// <param name="sequencyNumberType">Numers types. Distinguishable double, float, Int, etc.</param>
        public SequencyProvider(object initialValue, int count, object step, Type sequencyNumberType)
        {
            InitialValue = initialValue;
            Count = count;
            Step = step;
            SequencyNumberType = sequencyNumberType;
        }

        /// <summary>
        /// Start value
        /// </summary>
        [ConstructorArgument("initialValue")]
        public object InitialValue { get; set; }

        /// <summary>
        /// End value
        /// </summary>
        [ConstructorArgument("endValue")]
        public object EndValue { get; set; }

        /// <summary>
        /// Step (default 1)
        /// </summary>
        [ConstructorArgument("step")]
        public object Step { get; set; }


        /// <summary>
        /// Total number of elements in the sequence
        /// </summary>
        [ConstructorArgument("count")]
        public int Count { get; set; }


        /// <summary>
        /// Sequency number type (default Double type)
        /// </summary>
        [ConstructorArgument("sequencyNumberType")]
        public Type SequencyNumberType { get; set; }



        /// <summary>
        /// Provide value method overridden
        /// </summary>
        /// <param name="serviceProvider"></param>
        /// <returns></returns>
        public override object ProvideValue(IServiceProvider serviceProvider)
        {
            try
            {
                ArrayList values = new ArrayList();

                // All arithmetic is done in double; the element type is applied only when each
                // value is added.
                var initialValue = Convert.ToDouble(InitialValue);
                // Step defaults to 1 when not given.
                var step = Step != null ? Convert.ToDouble(Step) : 1;
                var sequencyNumberType = SequencyNumberType != null ? SequencyNumberType : typeof(Double);
                // Without EndValue the end is derived from Count: start 5, step 0.5 and Count 4
                // give an end of 6.5, the fourth element.
                var endValue = EndValue != null ? Convert.ToDouble(EndValue) : initialValue + step * (Count - 1);

                var i = initialValue;
                // The end value is inclusive: 5 to 15 with step 5 yields 5, 10, 15.
                while (i <= endValue)
                {
                    // Converting to Int32 rounds half to even, e.g. 5.5 becomes 6 and 6.5 becomes
                    // 6, so fractional steps can repeat integers.
                    values.Add(Convert.ChangeType(i, sequencyNumberType));
                    i += step;
                }
                return values;
            }
            catch (Exception)
            {
                // Any failure, such as a non-numeric value or an unsupported type, yields null
                // rather than a partial list.
                return null;
            }
        }
    }
}
