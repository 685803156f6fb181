/*
 * Supplies hard-coded zombie sight shapes by id as x,y cell pairs in a 15-row array. sightSize
 * tells how many leading rows are filled.
 */
using UnityEngine;

	public class ZOMBIE_SIGHT_PATTERN : MonoBehaviour 
	{
	        public class ZombieSight
	        {
	                public int sightSize = -1;
	                
	                /// <summary>
	                /// Rows past sightSize stay 0,0. An unknown id returns sightSize -1 with every
	                /// row zero.
	                /// </summary>
	                public float[,] sights = new float[15,2];
	        }

		public ZombieSight GetZombieSight (int id)
		{
			// A new instance is built on each call, so callers can change it without affecting
			// later results.
			ZombieSight zombieSight = new ZombieSight();
			switch (id)
			{
				case 0:
					// Shape 0 is the 3 by 3 block around 0,0 plus three more cells at y = -2,
					// twelve cells in all.
					zombieSight.sightSize = 12;
					zombieSight.sights[0,0]  = -1;
					zombieSight.sights[0,1]  = -1;
				
					zombieSight.sights[1,0]  = 0;
					zombieSight.sights[1,1]  = -1;
				
					zombieSight.sights[2,0]  = 1; 
					zombieSight.sights[2,1]  = -1;
					
					zombieSight.sights[3,0]  = -1;
					zombieSight.sights[3,1]  = 0;
					
					zombieSight.sights[4,0]  = 0;
					zombieSight.sights[4,1]  = 0;
					
					zombieSight.sights[5,0]  = 1; 
					zombieSight.sights[5,1]  = 0;
					
					zombieSight.sights[6,0]  = -1;
					zombieSight.sights[6,1]  = 1;
					
					zombieSight.sights[7,0]  = 0;
					zombieSight.sights[7,1]  = 1;
					
					zombieSight.sights[8,0]  = 1; 
					zombieSight.sights[8,1]  = 1;
					
					zombieSight.sights[9,0]  = -1;
					zombieSight.sights[9,1]  = -2;
					
					zombieSight.sights[10,0]  = 0;
					zombieSight.sights[10,1]  = -2;
					
					zombieSight.sights[11,0]  = 1; 
					zombieSight.sights[11,1]  = -2;
				break;
				
				case 1:
					// Shape 1 is just the 3 by 3 block, the same as the first nine rows of shape
					// 0.
					zombieSight.sightSize = 9;
					zombieSight.sights[0,0]  = -1;
					zombieSight.sights[0,1]  = -1;
				
					zombieSight.sights[1,0]  = 0;
					zombieSight.sights[1,1]  = -1;
				
					zombieSight.sights[2,0]  = 1; 
					zombieSight.sights[2,1]  = -1;
					
					zombieSight.sights[3,0]  = -1;
					zombieSight.sights[3,1]  = 0;
					
					zombieSight.sights[4,0]  = 0;
					zombieSight.sights[4,1]  = 0;
					
					zombieSight.sights[5,0]  = 1; 
					zombieSight.sights[5,1]  = 0;
					
					zombieSight.sights[6,0]  = -1;
					zombieSight.sights[6,1]  = 1;
					
					zombieSight.sights[7,0]  = 0;
					zombieSight.sights[7,1]  = 1;
					
					zombieSight.sights[8,0]  = 1; 
					zombieSight.sights[8,1]  = 1;
				break;
			}
			return zombieSight;
		}
	}
