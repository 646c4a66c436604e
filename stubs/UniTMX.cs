// Small working replacement of X-UniTMX (the Tiled map loader for Unity) and of the ClipperLib enums it takes:
// reads the object layers of a Tiled TMX map; tile layers are not drawn.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Xml.Linq;
using UnityEngine;

namespace X_UniTMX {
	public class Map {
		public int Width, Height;
		private List<MapObjectLayer> layers;

		/// <summary>
		/// Only mapText and onMapFinishedLoading are used here. The other arguments, which X-UniTMX
		/// uses to build the map's game objects under parent, are ignored.
		/// </summary>
		public Map (TextAsset mapText, string mapsPath, GameObject parent, Material material, int sortingOrder, bool makeUnique, Action<Map> onMapFinishedLoading,
			int ellipsePrecision, bool simpleTileObjectCalculation, double arcTolerance, double miterLimit, ClipperLib.JoinType joinType, ClipperLib.EndType endType, float deltaOffset) {
			XElement map = XElement.Parse (mapText.text);
			Width = (int)map.Attribute ("width");
			Height = (int)map.Attribute ("height");
			float tileWidth = (float)map.Attribute ("tilewidth"), tileHeight = (float)map.Attribute ("tileheight");
			layers = map.Elements ("objectgroup").Select (g => new MapObjectLayer {
				Name = (string)g.Attribute ("name"),
				Objects = g.Elements ("object").Select (o => new MapObject (o, tileWidth, tileHeight)).ToList ()
			}).ToList ();
			onMapFinishedLoading (this);
		}

		public MapObjectLayer GetObjectLayer (string name) {
			return layers.FirstOrDefault (l => l.Name == name);
		}

		public override string ToString () {
			return "Map " + Width + "x" + Height + ", object layers: " + string.Join (", ", layers.Select (l => l.Name + " (" + l.Objects.Count + ")"));
		}
	}

	public class MapObjectLayer {
		public string Name;
		public List<MapObject> Objects;
	}

	public class MapObject {
		public Rect Bounds;
		private XElement element;

		public MapObject (XElement element, float tileWidth, float tileHeight) {
			this.element = element;
			Bounds = new Rect ((float)element.Attribute ("x") / tileWidth, (float)element.Attribute ("y") / tileHeight,
				((float?)element.Attribute ("width") ?? 0f) / tileWidth, ((float?)element.Attribute ("height") ?? 0f) / tileHeight);
		}

		public string GetPropertyAsString (string name) {
			XElement property = element.Elements ("properties").Elements ("property").FirstOrDefault (p => (string)p.Attribute ("name") == name);
			return property == null ? string.Empty : (string)property.Attribute ("value");
		}
	}
}

namespace ClipperLib {
	public enum JoinType {
		jtSquare,
		jtRound,
		jtMiter
	}

	public enum EndType {
		etClosedPolygon,
		etClosedLine,
		etOpenButt,
		etOpenSquare,
		etOpenRound
	}
}
