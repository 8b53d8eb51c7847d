using System;
using System.Collections.Generic;
using System.Linq;
using System.Diagnostics;


namespace Belrador.Common.Linq
{
    [DebuggerStepThrough]
    public class LinQAverage
	{
        public String Tag { get; set; }
		// double list
		List<double> values = new List<double>();
		public int Take = 8;
		public int Max = 8;
        public LinQAverage(int Take = 8, int Max = 8)
		{
			this.Take= Take;
			this.Max =Max ;
		}

		public double Add(double Value)
		{
			values.Add(Value);
			// Only one value is removed per Add, so lowering Max after values exist does not trim
			// down to the new Max at once.
			if (values.Count > Max)
			{
				// remove item 0
				values.RemoveAt(0);
			}


			return values.Average();
		}
		public int Count 
		{
			get { return values.Count; }
		}


		public void Clear()
		{
			values.Clear();
		}

		public double Item(int index)
		{
			return values[index];

		}


		public double Average 
		{
			get
			{
				// if not assigned return 0
				if (values == null)
					return 0.0;

				if (values.Count == 0)
					return 0.0;

				// if not at max return all values 
				if (values.Count < Max)
					return values.Average();

				// at max or over max
				// if we have not reached back far enough
				if (values.Count < Take)
					return values.Average();

				// Take keeps the newest entries in the list. With Max 8 and Take 4, the result is
				// the mean of the last four of the eight stored values.
				return values.Skip(values.Count - Take).Take(Take).Average();
			}
		}
		public double First
		{
			get
			{
				// if not assigned return 0
				if (values == null)
					return 0.0;

				if (values.Count == 0)
					return 0.0;

				return values.First();
			}
		}
		public double Last
		{
			get
			{
				// if not assigned return 0
				if (values == null)
					return 0.0;

				if (values.Count == 0)
					return 0.0;

				return values.Last();
			}
		}


	}
}
