// Stand-in for Unity's ResourceRequest: the asset is loaded at once; the request reports done on the next frame.
using System.Collections.Generic;

namespace UnityEngine
{
	public class ResourceRequest : AsyncOperation
	{
		static readonly List<ResourceRequest> pending = new List<ResourceRequest>();
		static bool hooked;

		readonly Object loaded;
		readonly int frame;

		internal ResourceRequest(Object asset)
		{
			loaded = asset;
			frame = Time.frameCount;
			if (!hooked)
			{
				hooked = true;
				Player.EarlyUpdate += CompleteDue;
				Player.Resetting += pending.Clear;
			}
			pending.Add(this);
		}

		public Object asset { get { return loaded; } }

		static void CompleteDue()
		{
			foreach (var r in pending.ToArray())
			{
				if (r.frame >= Time.frameCount) continue;
				pending.Remove(r);
				r.Complete();
			}
		}
	}
}
