using System;
using System.Collections.Generic;
using System.IO;

using TalviMex.Control;

namespace TalviMex.Manager
{
	/// <summary>
	/// A plug-in that saves a page's regions to a file type it handles; false when the file
	/// name is not of its type.
	/// </summary>
	public interface IPluginSaveFileTypes
	{
		bool SaveFileType(string fileName, Stream stream, List<CommonControl> controls);
	}
}
