using System;
using System.Runtime.InteropServices;

namespace OpenNETCF.WindowsCE
{
	/// -------------------------------------------------------------------------
	/// <summary>
	/// Encapsulates Internet Explorer cache API
	/// </summary>
	/// -------------------------------------------------------------------------
	public class Cache 
	{
		/// -------------------------------------------------------------------------
		/// <summary>
		/// Holds Internet Explorer cache entry information
		/// </summary>
		/// -------------------------------------------------------------------------
		public class InternetCacheEntryInfo 
		{
			// cache entry info
			private byte[] m_data;
			// keeps m_data in place, so that the pointers into it stay valid
			private GCHandle m_pin;

			// creation method
			public InternetCacheEntryInfo(int size) 
			{

				// create array of appropriate size
				m_data = new byte[size];
				m_pin = GCHandle.Alloc(m_data, GCHandleType.Pinned);
				// Copy information to array
				// (a size of 0, no entry, leaves it empty)
				if (size > 0)
					BitConverter.GetBytes(size).CopyTo(m_data, 0);
				
			}

			~InternetCacheEntryInfo()
			{
				m_pin.Free();
			}
			/// -------------------------------------------------------------------------
			/// <summary>
			/// Returns the cache entry as a byte array
			/// </summary>
			/// <returns>The cache entry as a byte array</returns>
			/// -------------------------------------------------------------------------
			public byte[] ToByteArray() 
			{
				return m_data;
			}
			/// -------------------------------------------------------------------------
			/// <summary>
			/// Gets the source URL of the cache entry as a string
			/// </summary>
			/// -------------------------------------------------------------------------
			public string SourceUrlName
			{
				get
				{
                    // The 4 bytes at offset 4 hold a native pointer to a UTF-16 string inside this
                    // same buffer, so the buffer must still hold what the native call wrote; this
                    // read assumes 32-bit pointers.
                    IntPtr p = new IntPtr(BitConverter.ToInt32(m_data, 4));
                    return Marshal.PtrToStringUni(p);
				}
			}
			/// -------------------------------------------------------------------------
			/// <summary>
			/// Gets the local path of the cache entry as a string
			/// </summary>
			/// -------------------------------------------------------------------------
			public string LocalFileName 
			{
				get 
				{
                    // Offset 8 is the local file path pointer, read the same way as the source URL
                    // at offset 4.
                    IntPtr p = new IntPtr(BitConverter.ToInt32(m_data, 8));
                    return Marshal.PtrToStringUni(p);
				}
			}
			/// -------------------------------------------------------------------------
			/// <summary>
			/// Gets the cache entry type as an integer
			/// </summary>
			/// -------------------------------------------------------------------------
			public int CacheEntryType 
			{
				get {
					return BitConverter.ToInt32(m_data, 12);
				}
			}
			/// -------------------------------------------------------------------------
			/// <summary>
			/// Gets the cache entry use count
			/// </summary>
			/// -------------------------------------------------------------------------
			public int UseCount 
			{
				get {
					return BitConverter.ToInt32(m_data, 16);
				}
			}
			/// -------------------------------------------------------------------------
			/// <summary>
			/// Gets the size of cache entry in bytes
			/// </summary>
			/// -------------------------------------------------------------------------
			public long Size
			{
				get 
				{
					// The size is read as one 64-bit value, low then high part, from offsets 24
					// to 31, after the hit rate at 20; the next field starts at 32.
					return BitConverter.ToInt64(m_data, 24);
				}
			}
			/// -------------------------------------------------------------------------
			/// <summary>
			/// Gets the last modified time of the cached entry as a DateTime object
			/// </summary>
			/// -------------------------------------------------------------------------
			public DateTime LastModifiedTime 
			{
				get 
				{
					// An out-of-range FILETIME makes FromFileTimeUtc throw, and that is reported
					// as DateTime.MinValue instead of an exception.
					try 
					{
						return DateTime.FromFileTimeUtc( 
							BitConverter.ToInt64(m_data, 32));
					}
					catch 
					{						
						return DateTime.MinValue;
					}
				}
			}
			/// -------------------------------------------------------------------------
			/// <summary>
			/// Gets the expiration time of the cache entry as a DateTime object
			/// </summary>
			/// -------------------------------------------------------------------------
			public DateTime ExpireTime 
			{
				get 
				{
					try 
					{
						// Offset 40 follows the 8-byte last-modified value at 32; each time field
						// is 8 bytes wide.
						return DateTime.FromFileTimeUtc( 
							BitConverter.ToInt64(m_data, 40));
					}
					catch 
					{
						return DateTime.MinValue;
					}
				}
			}
			/// -------------------------------------------------------------------------
			/// <summary>
			/// Gets the time that the cache entry was accessed as a DateTime object
			/// </summary>
			/// -------------------------------------------------------------------------
			public DateTime LastAccessTime 
			{
				get 
				{
					try 
					{
						return DateTime.FromFileTimeUtc( 
							BitConverter.ToInt64(m_data, 48));
					}
					catch 
					{
						return DateTime.MinValue;
					}
				}
			}
			/// -------------------------------------------------------------------------
			/// <summary>
			/// Gets the time that the cache entry was synchronized with the source as a 
			/// DateTime object
			/// </summary>
			/// -------------------------------------------------------------------------
			public DateTime LastSyncTime 
			{
				get 
				{
					try 
					{
						return DateTime.FromFileTimeUtc( 
							BitConverter.ToInt64(m_data, 56));
					}
					catch 
					{
						return DateTime.MinValue;
					}
				}
			}
		}
		private IntPtr handle = IntPtr.Zero;
        private IntPtr GroupHandle = IntPtr.Zero;
        private long groupId = 0;

        /// <summary>
        /// Creates an instance of the Cache object
        /// </summary>
		public Cache()
		{
		}

		[DllImport("wininet", EntryPoint = "FindFirstUrlCacheEntry")]
		private static extern IntPtr FindFirstUrlCacheEntry( 
			string lpszUrlSearchPattern,
			byte[] lpFirstCacheEntryInfo,
			ref int lpdwFirstCacheEntryInfoBufferSize);

		/// -------------------------------------------------------------------------
		/// <summary>
		/// Begins the enumeration of the entries in the cache matching the given 
		/// pattern
		/// </summary>
		/// <param name="pattern">The pattern to match</param>
		/// <returns>A new InternetCacheEntryInfo object representing the first entry in 
		/// the match list</returns>
		/// -------------------------------------------------------------------------
		public InternetCacheEntryInfo FindFirstUrlCacheEntry(string pattern) 
		{
			handle = IntPtr.Zero;

			// call once with no buffer to get the needed size
			int size = 0;
			// With a null buffer the native call only writes the required byte count into size, so
			// that the second call below gets a buffer of that length.
			handle = FindFirstUrlCacheEntry(
				pattern, 
				null,
				ref size);

			// now make the call with the right size
			InternetCacheEntryInfo info = new InternetCacheEntryInfo(size);

			// The handle from this call is kept in handle for FindNextUrlCacheEntry and Close.
			handle = FindFirstUrlCacheEntry(
				pattern, 
				info.ToByteArray(),
				ref size);

			// No handle means that no entry matched.
			if (handle == IntPtr.Zero)
			{
				return null;
			}
			return info;
		}

		[DllImport("wininet", EntryPoint = "FindFirstUrlCacheGroup")]
		private static extern IntPtr FindFirstUrlCacheGroup(
			int dwFlags,
			int dwFilter,
			IntPtr lpSearchCondition,
			int dwSearchCondition,
			ref long lpGroupId,
			IntPtr lpReserved);

        public bool FindFirstUrlCacheGroup()
        {
            GroupHandle = IntPtr.Zero;
            groupId = 0;

            // groupId receives the first group's id; GroupHandle is kept for
            // FindNextUrlCacheGroup.
            GroupHandle = FindFirstUrlCacheGroup(0, 0, IntPtr.Zero, 0, ref groupId, IntPtr.Zero);

            return (GroupHandle != IntPtr.Zero);
        }

        [DllImport("wininet", EntryPoint = "FindNextUrlCacheGroup")]
        private static extern bool FindNextUrlCacheGroup(
            IntPtr hFind,
            ref long lpGroupId,
            IntPtr lpReserved);

        public bool FindNextUrlCacheGroup()
        {
            return FindNextUrlCacheGroup(GroupHandle, ref groupId, IntPtr.Zero);
        }

		[DllImport("wininet", EntryPoint = "FindNextUrlCacheEntry")]
		private static extern bool FindNextUrlCacheEntry( 
			IntPtr hEnumHandle,
			byte[] lpNextCacheEntryInfo,
			ref int lpdwNextCacheEntryInfoBufferSize);

		/// -------------------------------------------------------------------------
		/// <summary>
		/// Returns the next entry in the match list started by FindFirstUrlCacheEntry
		/// </summary>
		/// <returns>A new InternetCacheEntryInfo object representing the next entry in 
		/// the match list</returns>
		/// -------------------------------------------------------------------------
		public InternetCacheEntryInfo FindNextUrlCacheEntry() 
		{
			// call to get required info size
			int size = 0;
			// This size-only call asks for the next entry's length; the result is discarded and
			// only size is used.
			FindNextUrlCacheEntry(
				handle,
				null,
				ref size);

			// now call with the proper sized buffer
			InternetCacheEntryInfo info = new InternetCacheEntryInfo(size);

			// now actually get the data
			bool retval = FindNextUrlCacheEntry(
				handle,
				info.ToByteArray(),
				ref size);

			// Only a successful fill of the buffer leads to returning info; on failure null is
			// returned, which callers take as the end of the enumeration.
			if (retval) 
			{
				return info;
			} 
			else 
			{
				return null;
			}
		}

		[DllImport("wininet", EntryPoint = "RetrieveUrlCacheEntryFile")]
		private static extern bool RetrieveUrlCacheEntryFile(
			string lpszUrlSearchPattern,
			byte[] lpFirstCacheEntryInfo,
			ref int lpdwFirstCacheEntryInfoBufferSize,
			int dwReserved);

		[DllImport("wininet", EntryPoint = "UnlockUrlCacheEntryFile")]
		private static extern bool UnlockUrlCacheEntryFile(
			string lpszUrlSearchPattern,
			int dwReserved);

		/// -------------------------------------------------------------------------
		/// <summary>
		/// Checks for a cached instance of the file and returns a 
		/// InternetCacheEntryInfo object if one is found
		/// </summary>
		/// <param name="pattern">The pattern to search for</param>
		/// <returns>A new InternetCacheEntryInfo representing the cached file, if 
		/// one is found.  Null otherwise.</returns>
		/// -------------------------------------------------------------------------
		public InternetCacheEntryInfo RetrieveUrlCacheEntryFile(string pattern) 
		{
			// call with no buffer to get required size
			int size = 0;
			// A size that stays 0 means no cached copy exists, and null is returned.
			RetrieveUrlCacheEntryFile(
				pattern,
				null,
				ref size,
				0);

			// if the file is cached, then size will be non-zero
			if (size > 0) 
			{
				InternetCacheEntryInfo info = new InternetCacheEntryInfo(size);
				RetrieveUrlCacheEntryFile(
					pattern,
					info.ToByteArray(),
					ref size,
					0);

				// call this so other processes can get at the file
				UnlockUrlCacheEntryFile(pattern, 0);
				return info;
			} 
			else 
			{
				return null;
			}			
		}

		/// -------------------------------------------------------------------------
		/// <summary>
		/// Closes the currently active enumeration handle
		/// </summary>
		/// -------------------------------------------------------------------------
		public void Close() 
		{
			// This closes the entry enumeration handle and GroupHandle.
			FindCloseUrlCache(handle);
			handle = IntPtr.Zero;
			FindCloseUrlCache(GroupHandle);
			GroupHandle = IntPtr.Zero;
		}

		[DllImport("wininet", EntryPoint = "FindCloseUrlCache")]
		private static extern bool FindCloseUrlCache(IntPtr hEnumHandle);
	}
}
