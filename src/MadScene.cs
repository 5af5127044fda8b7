/*
 * Serializable record of one scene: name, title, position, id, background, two scale and offset
 * pairs named layout and scriptor, and a furniture list that the constructor creates empty and
 * AddFurniture appends to.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

    [Serializable]
    public class MadScene
    {
        public string name;
		public string title;
        public Vector3 pos;
        public int uid;

        public string background;
		
		public float layoutScale = 1;
		public Vector2 layoutPosition = Vector2.zero;
		
		public float scriptorScale = 1;
		public Vector2 scriptorPosition = Vector2.zero;

        public List<Furniture> furniture;    

        public bool layoutParamSet;
        public bool scriptorParamSet;
        


        public MadScene(string nam)
        {
            this.name = nam;
            this.furniture = new List<Furniture>();
        }

        public void AddFurniture(Furniture f)
        {
            this.furniture.Add(f);
        }

    }
