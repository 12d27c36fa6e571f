/*
 * Run options: optional resources, a 1024-byte default copy buffer and a writable global
 * environment.
 */
using System;

namespace Replicator
{
	public class ReplicatorSettings
	{
		public ResourceCollection? Resources { get; set; }
		public Int32 BufferSize { get; set; } = 1024;
		public dynamic GlobalEnvironment { get; } = new DynamicCollection();
	}
}
