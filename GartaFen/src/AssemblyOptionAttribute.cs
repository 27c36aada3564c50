/*
 * Marks an assembly, at most once, with a fixed enabled flag read through IsEnabled, plus a
 * writable IsActive flag that starts true.
 */
using System;

[AttributeUsage(AttributeTargets.Assembly, Inherited = false, AllowMultiple = false)]
internal sealed class AssemblyOptionAttribute : System.Attribute
{
		private Boolean _enabled;
		private Boolean _isActive;

		public AssemblyOptionAttribute(Boolean enabled)
		{
			_enabled = enabled;
			_isActive = true;
		}
		
		public Boolean IsEnabled()
		{
			return _enabled;
		}
	
		public Boolean IsActive {
			get {
				return _isActive;
			}

			set {
				_isActive = value;
			}
		}
}
