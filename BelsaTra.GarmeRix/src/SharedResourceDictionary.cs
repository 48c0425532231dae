using System;
using System.Windows;

namespace BelsaTra.GarmeRix
{
	/// <summary>
	/// https://stackoverflow.com/questions/640243/using-resourcedictionary-mergeddictionaries-and-sharedresourcedictionary-in-wpf 
	/// </summary>
	public class SharedResourceDictionary : ResourceDictionary
	{
		/// <summary>
		/// Internal cache of loaded dictionaries 
		/// </summary>
		public static System.Collections.Generic.Dictionary<Uri, ResourceDictionary> _sharedDictionaries =
			new System.Collections.Generic.Dictionary<Uri, ResourceDictionary>();

		/// <summary>
		/// Local member of the source uri
		/// </summary>
		private Uri _sourceUri;

		/// <summary>
		/// Path to load file from
		/// </summary>
		public new Uri Source
		{
			get { return _sourceUri; }
			set
			{
				_sourceUri = value;
				// The first dictionary given a URI loads it and becomes the cached copy; later
				// ones merge that same instance in place of loading the file again. A null URI
				// throws from the dictionary lookup.
				if (!_sharedDictionaries.ContainsKey(value))
				{
					base.Source = value;
					_sharedDictionaries.Add(value, this);
				}
				else
				{
					this.MergedDictionaries.Add(_sharedDictionaries[value]);
				}
			}
		}

	}

}
