using System;
using System.Collections.Generic;
using System.Runtime.InteropServices;

/// <summary>
/// The module's native vectors: three 4-byte words first, last and end over 4-byte slots. Their
/// allocators are empty; the vector's own address stands for its allocator, as in the original
/// layout.
/// </summary>
internal static class std
{
	[StructLayout(LayoutKind.Sequential)] internal struct di { internal int _Myfirst, _Mylast, _Myend; }
	[StructLayout(LayoutKind.Sequential)] internal struct dq { internal int _Myfirst, _Mylast, _Myend; }
	[StructLayout(LayoutKind.Sequential)] internal struct dr { internal int _Myfirst, _Mylast, _Myend; }
	[StructLayout(LayoutKind.Sequential)] internal struct ds { internal int _Myfirst, _Mylast, _Myend; }
	[StructLayout(LayoutKind.Sequential)] internal struct dt { internal int _Myfirst, _Mylast, _Myend; }
	[StructLayout(LayoutKind.Sequential)] internal struct du { internal int _Myfirst, _Mylast, _Myend; }
	[StructLayout(LayoutKind.Sequential)] internal struct dv { internal int _Myfirst, _Mylast, _Myend; }
	[StructLayout(LayoutKind.Sequential)] internal struct dw { internal int _Myfirst, _Mylast, _Myend; }
	[StructLayout(LayoutKind.Sequential)] internal struct dx { internal int _Myfirst, _Mylast, _Myend; }
	[StructLayout(LayoutKind.Sequential)] internal struct dy { internal int _Myfirst, _Mylast, _Myend; }
	internal struct dj { }
	internal struct dz { }
	internal struct ea { }
	internal struct eb { }
	internal struct ec { }
	internal struct ed { }
	internal struct ee { }
	internal struct ef { }
	internal struct eg { }
	internal struct eh { }
}

/// <summary>
/// Optional values: the value at offset 0 and a present flag byte after it.
/// </summary>
[StructLayout(LayoutKind.Sequential)] internal struct ap { internal EDescriptionType _Value; internal byte _Present; }
[StructLayout(LayoutKind.Sequential)] internal struct aq { internal EUnitOfMeasure _Value; internal byte _Present; }
[StructLayout(LayoutKind.Sequential)] internal struct ar { internal EPluDateType _Value; internal byte _Present; }
[StructLayout(LayoutKind.Sequential)] internal struct aw { internal EImageType _Value; internal byte _Present; }
[StructLayout(LayoutKind.Sequential)] internal struct cm { internal double _Value; internal byte _Present; }

internal partial class Module1
{
	/// <summary>
	/// The module keeps pointers in 4-byte slots, so its storage comes from one arena mapped below
	/// 2 GB; blocks given back are reused by size.
	/// </summary>
	const uint ArenaSize = 16u << 20;
	static readonly object arenaLock = new object();
	static IntPtr arena;
	static uint arenaUsed;
	static readonly Dictionary<int, uint> liveBlocks = new Dictionary<int, uint>();
	static readonly Dictionary<uint, Stack<int>> freeBlocks = new Dictionary<uint, Stack<int>>();

	[DllImport("libc", SetLastError = true)]
	static extern IntPtr mmap(IntPtr addr, UIntPtr length, int prot, int flags, int fd, IntPtr offset);

	[DllImport("libc")]
	static extern int munmap(IntPtr addr, UIntPtr length);

	static IntPtr MapLowArena()
	{
		// PROT_READ | PROT_WRITE; MAP_PRIVATE | MAP_ANONYMOUS | MAP_FIXED_NOREPLACE (x86-64 and arm64 alike).
		for (long hint = 0x10000000; hint + ArenaSize <= 0x80000000L; hint += ArenaSize)
		{
			IntPtr p = mmap(new IntPtr(hint), new UIntPtr(ArenaSize), 3, 0x02 | 0x20 | 0x100000, -1, IntPtr.Zero);
			if (p == new IntPtr(-1))
				continue;
			if ((long)p + ArenaSize <= 0x80000000L)
				return p;
			munmap(p, new UIntPtr(ArenaSize));
		}
		throw new OutOfMemoryException("no address space below 2 GB for the module's storage");
	}

	/// <summary>
	/// Allocates n bytes (8-byte aligned) below 2 GB.
	/// </summary>
	internal unsafe static void* @new(uint n)
	{
		uint size = (Math.Max(n, 1u) + 7u) & ~7u;
		lock (arenaLock)
		{
			if (arena == IntPtr.Zero)
				arena = MapLowArena();
			Stack<int> free;
			int block;
			if (freeBlocks.TryGetValue(size, out free) && free.Count > 0)
				block = free.Pop();
			else
			{
				if (arenaUsed + size > ArenaSize)
					throw new OutOfMemoryException();
				block = (int)arena + (int)arenaUsed;
				arenaUsed += size;
			}
			liveBlocks[block] = size;
			return (void*)block;
		}
	}

	/// <summary>
	/// True while the block at p is allocated and not yet given back.
	/// </summary>
	internal unsafe static bool IsLive(void* p)
	{
		lock (arenaLock)
			return liveBlocks.ContainsKey((int)p);
	}

	internal unsafe static void delete(void* p)
	{
		lock (arenaLock)
		{
			uint size;
			if (p == null || !liveBlocks.TryGetValue((int)p, out size))
				return;
			liveBlocks.Remove((int)p);
			if (!freeBlocks.ContainsKey(size))
				freeBlocks[size] = new Stack<int>();
			freeBlocks[size].Push((int)p);
		}
	}

	/// <summary>
	/// The placement form: the storage belongs to the caller, so nothing is freed.
	/// </summary>
	internal unsafe static void delete(void* p, void* place)
	{
	}

	internal unsafe static void* memmove(void* dst, void* src, uint n)
	{
		Buffer.MemoryCopy(src, dst, n, n);
		return dst;
	}

	/// <summary>
	/// Makes room for n more slots: new storage of one and a half times the capacity (at least the
	/// count plus n), the slots moved with the vector's copy function (memmove where it has none),
	/// the old storage given back through its release function.
	/// </summary>
	unsafe static void MakeRoom(void* t, uint n, void* copy, void* release)
	{
		int* v = (int*)t;
		uint count = (uint)(v[1] - v[0]) >> 2, capacity = (uint)(v[2] - v[0]) >> 2;
		uint newCapacity = Math.Max(capacity + capacity / 2, count + n);
		void* storage = @new(newCapacity * 4);
		if (v[0] != 0)
		{
			if (copy != null)
				((delegate*<void*, void*, void*, void*, void*>)copy)(t, (void*)v[0], (void*)v[1], storage);
			else
				memmove(storage, (void*)v[0], count * 4);
			((delegate*<void*, void*, uint, void>)release)(t, (void*)v[0], capacity);
		}
		v[0] = (int)storage;
		v[1] = (int)storage + (int)count * 4;
		v[2] = (int)storage + (int)newCapacity * 4;
	}

	internal unsafe static void bbv(std.di* t, uint n) { MakeRoom(t, n, (delegate*<std.di*, CMTObjectETText**, CMTObjectETText**, CMTObjectETText**, CMTObjectETText**>)&bbz, (delegate*<std.dj*, CMTObjectETText**, uint, void>)&bbx); }
	internal unsafe static void bdz(std.dq* t, uint n) { MakeRoom(t, n, (delegate*<std.dq*, CMTObjectFixedQuantity**, CMTObjectFixedQuantity**, CMTObjectFixedQuantity**, CMTObjectFixedQuantity**>)&bfg, (delegate*<std.dz*, CMTObjectFixedQuantity**, uint, void>)&ber); }
	internal unsafe static void bea(std.dr* t, uint n) { MakeRoom(t, n, (delegate*<std.dr*, sbyte**, sbyte**, sbyte**, sbyte**>)&bfh, (delegate*<std.ea*, sbyte**, uint, void>)&bes); }
	internal unsafe static void beb(std.ds* t, uint n) { MakeRoom(t, n, (delegate*<std.ds*, CMTObjectPluPrice**, CMTObjectPluPrice**, CMTObjectPluPrice**, CMTObjectPluPrice**>)&bfi, (delegate*<std.eb*, CMTObjectPluPrice**, uint, void>)&bet); }
	internal unsafe static void bec(std.dt* t, uint n) { MakeRoom(t, n, (delegate*<std.dt*, CMTObjectDescription**, CMTObjectDescription**, CMTObjectDescription**, CMTObjectDescription**>)&bfj, (delegate*<std.ec*, CMTObjectDescription**, uint, void>)&beu); }
	internal unsafe static void bed(std.du* t, uint n) { MakeRoom(t, n, (delegate*<std.du*, CMTObjectPluDate**, CMTObjectPluDate**, CMTObjectPluDate**, CMTObjectPluDate**>)&bfk, (delegate*<std.ed*, CMTObjectPluDate**, uint, void>)&bev); }
	internal unsafe static void bee(std.dv* t, uint n) { MakeRoom(t, n, (delegate*<std.dv*, CMTObjectPluLabelFormatID**, CMTObjectPluLabelFormatID**, CMTObjectPluLabelFormatID**, CMTObjectPluLabelFormatID**>)&bfl, (delegate*<std.ee*, CMTObjectPluLabelFormatID**, uint, void>)&bew); }
	internal unsafe static void bef(std.dw* t, uint n) { MakeRoom(t, n, null, (delegate*<std.ef*, CMTObjectPluImage**, uint, void>)&bex); }
	internal unsafe static void beg(std.dx* t, uint n) { MakeRoom(t, n, null, (delegate*<std.eg*, CMTObjectPluTareID**, uint, void>)&bey); }
	internal unsafe static void beh(std.dy* t, uint n) { MakeRoom(t, n, null, (delegate*<std.eh*, int*, uint, void>)&bez); }

	/// <summary>
	/// The element destroyers: free the object that the slot at this address points to.
	/// </summary>
	internal unsafe static void byc(uint slot) { delete((void*)*(int*)slot); }
	internal unsafe static void byn(uint slot) { delete((void*)*(int*)slot); }
	internal unsafe static void bze(uint slot) { delete((void*)*(int*)slot); }
	internal unsafe static void byz(uint slot) { delete((void*)*(int*)slot); }
	internal unsafe static void byw(uint slot) { delete((void*)*(int*)slot); }
	internal unsafe static void bzd(uint slot) { delete((void*)*(int*)slot); }
	internal unsafe static void bys(uint slot) { delete((void*)*(int*)slot); }

	/// <summary>
	/// Gives the storage back through the vector's release function and leaves it empty.
	/// </summary>
	unsafe static void Clear(void* t, void* release)
	{
		int* v = (int*)t;
		if (v[0] != 0)
			((delegate*<void*, void*, uint, void>)release)(t, (void*)v[0], (uint)(v[2] - v[0]) >> 2);
		v[0] = v[1] = v[2] = 0;
	}

	internal unsafe static void bcb(std.di* t) { Clear(t, (delegate*<std.dj*, CMTObjectETText**, uint, void>)&bbx); }
	internal unsafe static void bfy(std.dq* t) { Clear(t, (delegate*<std.dz*, CMTObjectFixedQuantity**, uint, void>)&ber); }
	internal unsafe static void bfz(std.ds* t) { Clear(t, (delegate*<std.eb*, CMTObjectPluPrice**, uint, void>)&bet); }
	internal unsafe static void bga(std.dt* t) { Clear(t, (delegate*<std.ec*, CMTObjectDescription**, uint, void>)&beu); }
	internal unsafe static void bgb(std.du* t) { Clear(t, (delegate*<std.ed*, CMTObjectPluDate**, uint, void>)&bev); }
	internal unsafe static void bgc(std.dv* t) { Clear(t, (delegate*<std.ee*, CMTObjectPluLabelFormatID**, uint, void>)&bew); }
	internal unsafe static void bgd(std.dw* t) { Clear(t, (delegate*<std.ef*, CMTObjectPluImage**, uint, void>)&bex); }
}
