/*
 * Supplies the memory model for vectors whose pointers are 4-byte integers. All storage comes from
 * one 16 MB anonymous mapping placed below 2 GB, so every address fits in an int. @new carves
 * 8-byte-aligned blocks from it, delete returns them to per-size free stacks, and liveBlocks
 * tracks what is allocated. Reserve grows a vector through MakeRoom, Clear releases its storage,
 * and the Delete functions free the object a slot points to. The arena lock guards all allocator
 * state, but the vector routines take no lock of their own.
 */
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
	/// <summary>
	/// Each vector is 12 bytes: the address of the first slot, one past the last used slot, and one
	/// past the capacity. All three are zero when no storage is held, and the slot count is
	/// (_Mylast - _Myfirst) / 4.
	/// </summary>
	[StructLayout(LayoutKind.Sequential)] internal struct ETTextVector { internal int _Myfirst, _Mylast, _Myend; }
	[StructLayout(LayoutKind.Sequential)] internal struct FixedQuantityVector { internal int _Myfirst, _Mylast, _Myend; }
	[StructLayout(LayoutKind.Sequential)] internal struct StringVector { internal int _Myfirst, _Mylast, _Myend; }
	[StructLayout(LayoutKind.Sequential)] internal struct PluPriceVector { internal int _Myfirst, _Mylast, _Myend; }
	[StructLayout(LayoutKind.Sequential)] internal struct DescriptionVector { internal int _Myfirst, _Mylast, _Myend; }
	[StructLayout(LayoutKind.Sequential)] internal struct PluDateVector { internal int _Myfirst, _Mylast, _Myend; }
	[StructLayout(LayoutKind.Sequential)] internal struct PluLabelFormatIDVector { internal int _Myfirst, _Mylast, _Myend; }
	[StructLayout(LayoutKind.Sequential)] internal struct PluImageVector { internal int _Myfirst, _Mylast, _Myend; }
	[StructLayout(LayoutKind.Sequential)] internal struct PluTareIDVector { internal int _Myfirst, _Mylast, _Myend; }
	[StructLayout(LayoutKind.Sequential)] internal struct IntVector { internal int _Myfirst, _Mylast, _Myend; }
	internal struct ETTextAllocator { }
	internal struct FixedQuantityAllocator { }
	internal struct StringAllocator { }
	internal struct PluPriceAllocator { }
	internal struct DescriptionAllocator { }
	internal struct PluDateAllocator { }
	internal struct PluLabelFormatIDAllocator { }
	internal struct PluImageAllocator { }
	internal struct PluTareIDAllocator { }
	internal struct IntAllocator { }
}

/// <summary>
/// Optional values: the value at offset 0 and a present flag byte after it.
/// </summary>
[StructLayout(LayoutKind.Sequential)] internal struct OptionalDescriptionType { internal EDescriptionType _Value; internal byte _Present; }
[StructLayout(LayoutKind.Sequential)] internal struct OptionalUnitOfMeasure { internal EUnitOfMeasure _Value; internal byte _Present; }
[StructLayout(LayoutKind.Sequential)] internal struct OptionalPluDateType { internal EPluDateType _Value; internal byte _Present; }
[StructLayout(LayoutKind.Sequential)] internal struct OptionalImageType { internal EImageType _Value; internal byte _Present; }
[StructLayout(LayoutKind.Sequential)] internal struct OptionalDouble { internal double _Value; internal byte _Present; }

internal partial class Module1
{
	/// <summary>
	/// The module keeps pointers in 4-byte slots, so its storage comes from one arena mapped below
	/// 2 GB; blocks given back are reused by size.
	/// </summary>
	const uint ArenaSize = 16u << 20;
	/// <summary>
	/// Guards arena, arenaUsed, liveBlocks and freeBlocks together.
	/// </summary>
	static readonly object arenaLock = new object();
	/// <summary>
	/// Zero until the first allocation maps the arena.
	/// </summary>
	static IntPtr arena;
	/// <summary>
	/// The bump offset into the arena. Space is taken from here only when no freed block of the
	/// right size exists.
	/// </summary>
	static uint arenaUsed;
	/// <summary>
	/// Maps the address of every block not yet given back to its rounded size. delete uses it to
	/// find the size and to ignore unknown addresses.
	/// </summary>
	static readonly Dictionary<int, uint> liveBlocks = new Dictionary<int, uint>();
	/// <summary>
	/// Freed block addresses, grouped by rounded size. Reuse needs an exact size match, and blocks
	/// are never merged or handed back to the bump space.
	/// </summary>
	static readonly Dictionary<uint, Stack<int>> freeBlocks = new Dictionary<uint, Stack<int>>();

	[DllImport("libc", SetLastError = true)]
	static extern IntPtr mmap(IntPtr addr, UIntPtr length, int prot, int flags, int fd, IntPtr offset);

	[DllImport("libc")]
	static extern int munmap(IntPtr addr, UIntPtr length);

	/// <summary>
	/// Tries 16 MB-aligned hints from 256 MB up to the last one that ends exactly at 2 GB, 112 in
	/// all. A failed mapping (-1) moves on to the next hint.
	/// </summary>
	static IntPtr MapLowArena()
	{
		// PROT_READ | PROT_WRITE; MAP_PRIVATE | MAP_ANONYMOUS | MAP_FIXED_NOREPLACE (x86-64 and arm64 alike).
		for (long hint = 0x10000000; hint + ArenaSize <= 0x80000000L; hint += ArenaSize)
		{
			IntPtr p = mmap(new IntPtr(hint), new UIntPtr(ArenaSize), 3, 0x02 | 0x20 | 0x100000, -1, IntPtr.Zero);
			if (p == new IntPtr(-1))
				continue;
			// If the mapping lands somewhere else, it is kept only when it still ends at or below
			// 2 GB. Otherwise it is released before the next try.
			if ((long)p + ArenaSize <= 0x80000000L)
				return p;
			munmap(p, new UIntPtr(ArenaSize));
		}
		// Reached once all 112 hints have failed.
		throw new OutOfMemoryException("no address space below 2 GB for the module's storage");
	}

	/// <summary>
	/// Allocates n bytes (8-byte aligned) below 2 GB.
	/// </summary>
	internal unsafe static void* @new(uint n)
	{
		// Rounds up to a multiple of 8, with a minimum of 8: n = 0 gives 8, n = 13 gives 16, and n
		// = 16 stays 16. The arena start is page aligned, so every block is 8-byte aligned.
		uint size = (Math.Max(n, 1u) + 7u) & ~7u;
		lock (arenaLock)
		{
			if (arena == IntPtr.Zero)
				arena = MapLowArena();
			Stack<int> free;
			int block;
			// A freed block of the same rounded size is reused first, and its old contents are
			// left in place.
			if (freeBlocks.TryGetValue(size, out free) && free.Count > 0)
				block = free.Pop();
			else
			{
				// Bump space is never reclaimed, so the 16 MB limit counts every block ever
				// carved, not only the live ones.
				if (arenaUsed + size > ArenaSize)
					throw new OutOfMemoryException();
				// The arena lies below 2 GB, so its address plus the offset fits in an int.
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
			// Null, unknown and already-freed addresses are ignored, so freeing a block twice does
			// nothing the second time.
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
		// The byte spans between the three words are divided by 4 to get slot counts.
		uint count = (uint)(v[1] - v[0]) >> 2, capacity = (uint)(v[2] - v[0]) >> 2;
		// Grows by half the capacity or to exactly count + n, whichever is larger. With count 4,
		// capacity 4 and n 1 the result is 6 slots, and an empty vector with n 3 gets 3 slots.
		uint newCapacity = Math.Max(capacity + capacity / 2, count + n);
		void* storage = @new(newCapacity * 4);
		// A vector with no storage skips both copying and releasing.
		if (v[0] != 0)
		{
			// The copy function receives the vector, the old first and last addresses, and the new
			// storage. The release function receives the vector, the old storage and its capacity
			// in slots.
			if (copy != null)
				((delegate*<void*, void*, void*, void*, void*>)copy)(t, (void*)v[0], (void*)v[1], storage);
			else
				memmove(storage, (void*)v[0], count * 4);
			((delegate*<void*, void*, uint, void>)release)(t, (void*)v[0], capacity);
		}
		// The count is kept, so last sits count * 4 bytes past the new start.
		v[0] = (int)storage;
		v[1] = (int)storage + (int)count * 4;
		v[2] = (int)storage + (int)newCapacity * 4;
	}

	/// <summary>
	/// These vectors move their slots through MoveRange and free their old storage through
	/// Deallocate, each cast to the vector's own pointer types.
	/// </summary>
	internal unsafe static void Reserve(std.ETTextVector* t, uint n) { MakeRoom(t, n, (delegate*<std.ETTextVector*, CMTObjectETText**, CMTObjectETText**, CMTObjectETText**, CMTObjectETText**>)&MoveRange, (delegate*<std.ETTextAllocator*, CMTObjectETText**, uint, void>)&Deallocate); }
	internal unsafe static void Reserve(std.FixedQuantityVector* t, uint n) { MakeRoom(t, n, (delegate*<std.FixedQuantityVector*, CMTObjectFixedQuantity**, CMTObjectFixedQuantity**, CMTObjectFixedQuantity**, CMTObjectFixedQuantity**>)&MoveRange, (delegate*<std.FixedQuantityAllocator*, CMTObjectFixedQuantity**, uint, void>)&Deallocate); }
	internal unsafe static void Reserve(std.StringVector* t, uint n) { MakeRoom(t, n, (delegate*<std.StringVector*, sbyte**, sbyte**, sbyte**, sbyte**>)&MoveRange, (delegate*<std.StringAllocator*, sbyte**, uint, void>)&Deallocate); }
	internal unsafe static void Reserve(std.PluPriceVector* t, uint n) { MakeRoom(t, n, (delegate*<std.PluPriceVector*, CMTObjectPluPrice**, CMTObjectPluPrice**, CMTObjectPluPrice**, CMTObjectPluPrice**>)&MoveRange, (delegate*<std.PluPriceAllocator*, CMTObjectPluPrice**, uint, void>)&Deallocate); }
	internal unsafe static void Reserve(std.DescriptionVector* t, uint n) { MakeRoom(t, n, (delegate*<std.DescriptionVector*, CMTObjectDescription**, CMTObjectDescription**, CMTObjectDescription**, CMTObjectDescription**>)&MoveRange, (delegate*<std.DescriptionAllocator*, CMTObjectDescription**, uint, void>)&Deallocate); }
	internal unsafe static void Reserve(std.PluDateVector* t, uint n) { MakeRoom(t, n, (delegate*<std.PluDateVector*, CMTObjectPluDate**, CMTObjectPluDate**, CMTObjectPluDate**, CMTObjectPluDate**>)&MoveRange, (delegate*<std.PluDateAllocator*, CMTObjectPluDate**, uint, void>)&Deallocate); }
	internal unsafe static void Reserve(std.PluLabelFormatIDVector* t, uint n) { MakeRoom(t, n, (delegate*<std.PluLabelFormatIDVector*, CMTObjectPluLabelFormatID**, CMTObjectPluLabelFormatID**, CMTObjectPluLabelFormatID**, CMTObjectPluLabelFormatID**>)&MoveRange, (delegate*<std.PluLabelFormatIDAllocator*, CMTObjectPluLabelFormatID**, uint, void>)&Deallocate); }
	/// <summary>
	/// The PluImage, PluTareID and int vectors pass no copy function, so their slots are copied
	/// byte for byte with memmove.
	/// </summary>
	internal unsafe static void Reserve(std.PluImageVector* t, uint n) { MakeRoom(t, n, null, (delegate*<std.PluImageAllocator*, CMTObjectPluImage**, uint, void>)&Deallocate); }
	internal unsafe static void Reserve(std.PluTareIDVector* t, uint n) { MakeRoom(t, n, null, (delegate*<std.PluTareIDAllocator*, CMTObjectPluTareID**, uint, void>)&Deallocate); }
	internal unsafe static void Reserve(std.IntVector* t, uint n) { MakeRoom(t, n, null, (delegate*<std.IntAllocator*, int*, uint, void>)&Deallocate); }

	/// <summary>
	/// The element destroyers: free the object that the slot at this address points to.
	/// </summary>
	internal unsafe static void DeleteETText(uint slot) { delete((void*)*(int*)slot); }
	/// <summary>
	/// slot is the address of a 4-byte slot. A slot holding 0 does nothing, because delete ignores
	/// null.
	/// </summary>
	internal unsafe static void DeleteFixedQuantity(uint slot) { delete((void*)*(int*)slot); }
	internal unsafe static void DeletePluPrice(uint slot) { delete((void*)*(int*)slot); }
	internal unsafe static void DeleteDescription(uint slot) { delete((void*)*(int*)slot); }
	internal unsafe static void DeletePluDate(uint slot) { delete((void*)*(int*)slot); }
	internal unsafe static void DeletePluLabelFormatID(uint slot) { delete((void*)*(int*)slot); }
	internal unsafe static void DeletePluImage(uint slot) { delete((void*)*(int*)slot); }

	/// <summary>
	/// Gives the storage back through the vector's release function and leaves it empty.
	/// </summary>
	unsafe static void Clear(void* t, void* release)
	{
		int* v = (int*)t;
		// Passes the capacity in slots as the release count. The objects the slots point to are
		// not freed here, so the Delete functions must run on each slot before Clear, while the
		// slot storage is still valid.
		if (v[0] != 0)
			((delegate*<void*, void*, uint, void>)release)(t, (void*)v[0], (uint)(v[2] - v[0]) >> 2);
		// Zeroing all three words returns the vector to the no-storage state that MakeRoom treats
		// as empty.
		v[0] = v[1] = v[2] = 0;
	}

	internal unsafe static void Clear(std.ETTextVector* t) { Clear(t, (delegate*<std.ETTextAllocator*, CMTObjectETText**, uint, void>)&Deallocate); }
	internal unsafe static void Clear(std.FixedQuantityVector* t) { Clear(t, (delegate*<std.FixedQuantityAllocator*, CMTObjectFixedQuantity**, uint, void>)&Deallocate); }
	internal unsafe static void Clear(std.PluPriceVector* t) { Clear(t, (delegate*<std.PluPriceAllocator*, CMTObjectPluPrice**, uint, void>)&Deallocate); }
	internal unsafe static void Clear(std.DescriptionVector* t) { Clear(t, (delegate*<std.DescriptionAllocator*, CMTObjectDescription**, uint, void>)&Deallocate); }
	internal unsafe static void Clear(std.PluDateVector* t) { Clear(t, (delegate*<std.PluDateAllocator*, CMTObjectPluDate**, uint, void>)&Deallocate); }
	internal unsafe static void Clear(std.PluLabelFormatIDVector* t) { Clear(t, (delegate*<std.PluLabelFormatIDAllocator*, CMTObjectPluLabelFormatID**, uint, void>)&Deallocate); }
	internal unsafe static void Clear(std.PluImageVector* t) { Clear(t, (delegate*<std.PluImageAllocator*, CMTObjectPluImage**, uint, void>)&Deallocate); }
}
