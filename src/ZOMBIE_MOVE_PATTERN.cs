/*
 * Supplies hard-coded zombie move patterns by id as a Pattern of up to fifteen "x,y" target
 * strings, with "-1" marking unused slots.
 */
using UnityEngine;

	public class ZOMBIE_MOVE_PATTERN : MonoBehaviour 
	{
	        public class Pattern
	        {
	                public string patternType= "CYCLE";
	               public string moveTarget1=  "-1";
	                public string moveTarget2 = "-1";
	                public string moveTarget3 =  "-1";
	                public string moveTarget4 = "-1";
	                public string moveTarget5 = "-1";
	                public string moveTarget6 = "-1";
	                public string moveTarget7 = "-1";
	                public string moveTarget8 = "-1";
	                public string moveTarget9 = "-1";
	                public string moveTarget10 = "-1";
	                public string moveTarget11 = "-1";
	                public string moveTarget12 = "-1";
	                public string moveTarget13 = "-1";
	                public string moveTarget14 = "-1";
	                public string moveTarget15 = "-1";
	        };

		public Pattern GetPattern (int id)
		{
			// Each new Pattern starts as type CYCLE with every target "-1", so an unknown id
			// returns that default.
			Pattern pattern = new Pattern ();
			switch (id)
			{
				case 0:
					pattern.patternType= "CYCLE";
					// Pattern 0 visits -3,0, then 3,0, then 0,0, along the x axis.
					pattern.moveTarget1 = "-3,0";
					pattern.moveTarget2 = "3,0";
					pattern.moveTarget3 = "0,0";
				break;
				case 1:
					pattern.patternType= "CYCLE";
					pattern.moveTarget1 = "0,3";
					pattern.moveTarget2 = "0,-3";
					pattern.moveTarget3 = "0,0";
				break;
				case 2:
					pattern.patternType= "CYCLE";
					// Pattern 2 runs along row 1 out to x = 3 and back, then along row -1 out to x
					// = -3 and back, and ends at 0,0.
					pattern.moveTarget1 = "0,1";
					pattern.moveTarget2 = "3,1";
					pattern.moveTarget3 = "0,1";
					pattern.moveTarget4 = "0,-1";
					pattern.moveTarget5 = "-3,-1";
					pattern.moveTarget6 = "0,-1";
					pattern.moveTarget7 = "0,0";
				break;
			}
			return pattern;
		}
	}
