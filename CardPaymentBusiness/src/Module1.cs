/*
 * Gives Module1 three groups of helpers that work on raw 32-bit memory. Handlers for
 * CMTXmlLegacyExtraText, CMTXmlLegacyFixedQuantity, CMTXmlLegacyHeadingFoot and CMTXmlLegacyItem
 * treat their pointer as a CXMLSAXObject at the same address and forward to the shared overload. A
 * smaller set passes the int at offset 4, with a static field, to bwj and then bwk. The Optional
 * setters and getters keep a value at offset 0 and a one-byte present flag right after it. The
 * vector helpers see each vector as three 4-byte words at offsets 0, 4 and 8: first, last and end
 * of storage. On that layout they append with growth through Reserve, report size, give indexed
 * access, move ranges with memmove, delete each element before Clear, and free blocks with delete.
 */
using System.Runtime.InteropServices;

internal partial class Module1
{
	/// <summary>
	/// Reinterprets the CMTXmlLegacyExtraText at t as a CXMLSAXObject at the same address and hands
	/// it, with the element name unchanged, to bwm; no other work is done here.
	/// </summary>
	internal unsafe static void bbp(CMTXmlLegacyExtraText* t, sbyte* szElementName)
	{
		bwm((CXMLSAXObject*)t, szElementName);
	}

	/// <summary>
	/// Forwards to the CXMLSAXObject overload at the same address and returns its result unchanged;
	/// the U1 attribute makes the bool cross to native callers as a single byte.
	/// </summary>
	[return: MarshalAs(UnmanagedType.U1)]
	internal unsafe static bool OnAttribute(CMTXmlLegacyExtraText* t, sbyte* szAttName, sbyte* szValue)
	{
		return OnAttribute((CXMLSAXObject*)t, szAttName, szValue);
	}

	/// <summary>
	/// Passes the message on to the CXMLSAXObject overload, with t reinterpreted at the same
	/// address.
	/// </summary>
	internal unsafe static void OnMessage(CMTXmlLegacyExtraText* t, sbyte* szMsg)
	{
		OnMessage((CXMLSAXObject*)t, szMsg);
	}

	/// <summary>
	/// Reads the int stored at byte offset 4 of t and passes it, with the field xu, first to bwj
	/// and then to bwk in that order; it returns true whatever those calls do.
	/// </summary>
	[return: MarshalAs(UnmanagedType.U1)]
	internal unsafe static bool bbt(CMTXmlLegacyExtraText* t)
	{
		bwj(*(int*)((byte*)t + 4), xu);
		bwk(*(int*)((byte*)t + 4), xu);
		return true;
	}

	/// <summary>
	/// Appends one 4-byte value to the vector at t, whose words are first at offset 0, last at
	/// offset 4 and end of storage at offset 8. The value is written at last and last then moves on
	/// by 4 bytes. Two paths exist because _Val may point into this vector's own buffer, which
	/// Reserve can move.
	/// </summary>
	internal unsafe static void PushBack(std.ETTextVector* t, CMTObjectETText** _Val)
	{
		// _Val counts as inside only when first <= _Val < last, compared as unsigned addresses;
		// with first 0x1000 and last 0x1008, 0x1004 is inside and 0x1008 is outside.
		bool outsideVector = (uint)_Val >= (uint)((int*)t)[1] || (uint)(*(int*)t) > (uint)_Val;
		void* slot;
		CMTObjectETText** element;
		if (outsideVector)
		{
			uint last = (uint)((int*)t)[1];
			// last equal to the end-of-storage word means no free slot is left, so Reserve is
			// asked for room for one more element before anything is written.
			if (last == (uint)((int*)t)[2])
			{
				Reserve(t, 1u);
			}
			// The slot is read from offset 4 only after Reserve, because growth can give the
			// vector a new buffer and a new last.
			slot = (void*)((int*)t)[1];
			element = (CMTObjectETText**)slot;
			bool constructed = false;
			try
			{
				// A null slot skips the copy but is still marked constructed, so last is advanced
				// afterwards in both cases.
				if (slot == null)
				{
					constructed = true;
				}
				else
				{
					*(int*)slot = *(int*)_Val;
					constructed = true;
				}
			}
			finally
			{
				// constructed stays false only if the copy above is left by an exception; the slot
				// is then passed to delete and the exception goes on, so last is not advanced.
				if (!constructed)
				{
					delete(element, slot);
				}
			}
			((int*)t)[1] += 4;
		}
		else
		{
			// _Val points into this vector's own storage, so its position is saved as an index
			// before Reserve can move the buffer. After growth the value is reread from the new first
			// pointer at that index.
			int index = ((int)_Val - *(int*)t) >> 2;
			// Example: first 0x1000 and _Val 0x1004 give index 1; if Reserve then moves storage to
			// 0x5000, the value is copied from 0x5004.
			uint last = (uint)((int*)t)[1];
			if (last == (uint)((int*)t)[2])
			{
				Reserve(t, 1u);
			}
			slot = (void*)((int*)t)[1];
			element = (CMTObjectETText**)slot;
			bool constructed = false;
			try
			{
				if (slot == null)
				{
					constructed = true;
				}
				else
				{
					*(int*)slot = *(int*)((byte*)(*(int*)t) + index * 4);
					// Setting the flag after the copy means a copy that throws leaves it false for
					// the finally block below.
					constructed = true;
				}
			}
			finally
			{
				if (!constructed)
				{
					delete(element, slot);
				}
			}
			((int*)t)[1] += 4;
		}
	}

	/// <summary>
	/// Frees _Ptr with delete; the allocator t and the element count are not read, so the call is
	/// the same for any block size.
	/// </summary>
	internal unsafe static void Deallocate(std.ETTextAllocator* t, CMTObjectETText** _Ptr, uint __unnamed001)
	{
		delete(_Ptr);
	}

	/// <summary>
	/// Runs DeleteETText on each element address in turn, then Clear on the vector. A null or
	/// empty vector is left untouched.
	/// </summary>
	internal unsafe static void DeleteAll(std.ETTextVector* vDest)
	{
		// A null vector returns at once, and the first != last test below also skips the loop and
		// Clear when the vector is empty.
		if (vDest != null)
		{
			uint first = (uint)(*(int*)vDest);
			uint last = (uint)(*(int*)((byte*)vDest + 4));
			if (first != last)
			{
				// The count is the byte distance divided by 4: first 0x2000 and last 0x200C give 3
				// elements.
				uint count = (uint)((int)(last - first) >> 2);
				uint index = 0u;
				while (index < count)
				{
					// Passes the address of the slot, not the pointer stored in it; with the
					// numbers above the calls get 0x2000, 0x2004 and 0x2008.
					DeleteETText(index * 4u + first);
					index += 1u;
					// first and count are reread after every call, so the loop stays within the
					// vector's current bounds if the callee changes the vector.
					first = (uint)(*(int*)vDest);
					count = (uint)((*(int*)((byte*)vDest + 4) - (int)first) >> 2);
				}
				// Clear runs only after the loop, so every element has gone through DeleteETText
				// before the vector is emptied.
				Clear(vDest);
			}
		}
	}

	/// <summary>
	/// Copies the pointers in [_First, _Last) to _Ptr with memmove, which allows the source and
	/// destination to overlap, and returns the address just past the last slot written.
	/// </summary>
	internal unsafe static CMTObjectETText** MoveRange(std.ETTextVector* t, CMTObjectETText** _First, CMTObjectETText** _Last, CMTObjectETText** _Ptr)
	{
		// The byte count is the element count times 4, so any leftover bytes are dropped; _First
		// 0x3000 and _Last 0x300C give 12 bytes.
		uint num = (uint)((((int)_Last - (int)_First) >> 2) * 4);
		// memmove returns its destination, so adding num gives _Ptr + 12 in the example above.
		return (CMTObjectETText**)((byte*)memmove(_Ptr, _First, num) + (int)num);
	}

	/// <summary>
	/// Reinterprets the CMTXmlLegacyFixedQuantity at t as a CXMLSAXObject at the same address and
	/// passes the element name to bwl.
	/// </summary>
	internal unsafe static void bcg(CMTXmlLegacyFixedQuantity* t, sbyte* szElementName)
	{
		bwl((CXMLSAXObject*)t, szElementName);
	}

	/// <summary>
	/// Same reinterpretation as bcg, but the element name goes to bwm instead of bwl.
	/// </summary>
	internal unsafe static void bch(CMTXmlLegacyFixedQuantity* t, sbyte* szElementName)
	{
		bwm((CXMLSAXObject*)t, szElementName);
	}

	/// <summary>
	/// Forwards the node name and value to the CXMLSAXObject overload and returns its result
	/// unchanged.
	/// </summary>
	[return: MarshalAs(UnmanagedType.U1)]
	internal unsafe static bool OnNodeValue(CMTXmlLegacyFixedQuantity* t, sbyte* szNodeName, sbyte* szValue)
	{
		return OnNodeValue((CXMLSAXObject*)t, szNodeName, szValue);
	}

	/// <summary>
	/// Forwards the attribute to the CXMLSAXObject overload and returns its result unchanged.
	/// </summary>
	[return: MarshalAs(UnmanagedType.U1)]
	internal unsafe static bool OnAttribute(CMTXmlLegacyFixedQuantity* t, sbyte* szAttName, sbyte* szValue)
	{
		return OnAttribute((CXMLSAXObject*)t, szAttName, szValue);
	}

	/// <summary>
	/// Passes the message on to the CXMLSAXObject overload, with t reinterpreted at the same
	/// address.
	/// </summary>
	internal unsafe static void OnMessage(CMTXmlLegacyFixedQuantity* t, sbyte* szMsg)
	{
		OnMessage((CXMLSAXObject*)t, szMsg);
	}

	/// <summary>
	/// Same pattern as bbt, with field ym: the int at offset 4 goes to bwj, then to bwk, and the
	/// result is true.
	/// </summary>
	[return: MarshalAs(UnmanagedType.U1)]
	internal unsafe static bool bcl(CMTXmlLegacyFixedQuantity* t)
	{
		bwj(*(int*)((byte*)t + 4), ym);
		bwk(*(int*)((byte*)t + 4), ym);
		return true;
	}

	/// <summary>
	/// Forwards the attribute for CMTXmlLegacyHeadingFoot to the CXMLSAXObject overload and returns
	/// its result unchanged.
	/// </summary>
	[return: MarshalAs(UnmanagedType.U1)]
	internal unsafe static bool OnAttribute(CMTXmlLegacyHeadingFoot* t, sbyte* szAttName, sbyte* szValue)
	{
		return OnAttribute((CXMLSAXObject*)t, szAttName, szValue);
	}

	/// <summary>
	/// Passes the message on to the CXMLSAXObject overload, with t reinterpreted at the same
	/// address.
	/// </summary>
	internal unsafe static void OnMessage(CMTXmlLegacyHeadingFoot* t, sbyte* szMsg)
	{
		OnMessage((CXMLSAXObject*)t, szMsg);
	}

	/// <summary>
	/// Same pattern as bbt, with field zu: the int at offset 4 goes to bwj, then to bwk, and the
	/// result is true.
	/// </summary>
	[return: MarshalAs(UnmanagedType.U1)]
	internal unsafe static bool bcv(CMTXmlLegacyHeadingFoot* t)
	{
		bwj(*(int*)((byte*)t + 4), zu);
		bwk(*(int*)((byte*)t + 4), zu);
		return true;
	}

	/// <summary>
	/// Forwards the attribute for CMTXmlLegacyItem to the CXMLSAXObject overload and returns its
	/// result unchanged.
	/// </summary>
	[return: MarshalAs(UnmanagedType.U1)]
	internal unsafe static bool OnAttribute(CMTXmlLegacyItem* t, sbyte* szAttName, sbyte* szValue)
	{
		return OnAttribute((CXMLSAXObject*)t, szAttName, szValue);
	}

	/// <summary>
	/// Passes the message on to the CXMLSAXObject overload, with t reinterpreted at the same
	/// address.
	/// </summary>
	internal unsafe static void OnMessage(CMTXmlLegacyItem* t, sbyte* szMsg)
	{
		OnMessage((CXMLSAXObject*)t, szMsg);
	}

	/// <summary>
	/// Same pattern as bbt, with field aax: the int at offset 4 goes to bwj, then to bwk, and the
	/// result is true.
	/// </summary>
	[return: MarshalAs(UnmanagedType.U1)]
	internal unsafe static bool bdf(CMTXmlLegacyItem* t)
	{
		bwj(*(int*)((byte*)t + 4), aax);
		bwk(*(int*)((byte*)t + 4), aax);
		return true;
	}

	/// <summary>
	/// Fills the optional at result. The byte at offset 4 is set to 1 to mark it present, and the
	/// int from t is copied to offset 0. The same result pointer is returned.
	/// </summary>
	internal unsafe static OptionalDescriptionType* SetValue(OptionalDescriptionType* result, EDescriptionType* t)
	{
		*(sbyte*)((byte*)result + 4) = 1;
		*(int*)result = *(int*)t;
		// Both words are written, so any earlier value and flag in result are replaced.
		return result;
	}

	/// <summary>
	/// Same present-flag wrapper as the first SetValue, for EUnitOfMeasure.
	/// </summary>
	internal unsafe static OptionalUnitOfMeasure* SetValue(OptionalUnitOfMeasure* result, EUnitOfMeasure* t)
	{
		*(sbyte*)((byte*)result + 4) = 1;
		*(int*)result = *(int*)t;
		return result;
	}

	/// <summary>
	/// Returns the int at offset 0 as EUnitOfMeasure without reading the present flag at offset 4.
	/// If the flag was never set, whatever int sits there is returned.
	/// </summary>
	internal unsafe static EUnitOfMeasure GetValue(OptionalUnitOfMeasure* t)
	{
		return (EUnitOfMeasure)(*(int*)t);
	}

	/// <summary>
	/// Like the EUnitOfMeasure GetValue, this reads offset 0 without looking at the flag.
	/// </summary>
	internal unsafe static EPluDateType GetValue(OptionalPluDateType* t)
	{
		return (EPluDateType)(*(int*)t);
	}

	/// <summary>
	/// Same present-flag wrapper as the first SetValue, for EImageType.
	/// </summary>
	internal unsafe static OptionalImageType* SetValue(OptionalImageType* result, EImageType* t)
	{
		*(sbyte*)((byte*)result + 4) = 1;
		*(int*)result = *(int*)t;
		return result;
	}

	/// <summary>
	/// Here the present flag sits at offset 8 rather than 4, because the double fills bytes 0
	/// through 7; the value is copied from t and the same result pointer is returned.
	/// </summary>
	internal unsafe static OptionalDouble* SetValue(OptionalDouble* result, double* t)
	{
		*(sbyte*)((byte*)result + 8) = 1;
		*(double*)result = *t;
		return result;
	}

	/// <summary>
	/// Same append as the first PushBack, for CMTObjectFixedQuantity pointers.
	/// </summary>
	internal unsafe static void PushBack(std.FixedQuantityVector* t, CMTObjectFixedQuantity** _Val)
	{
		bool outsideVector = (uint)_Val >= (uint)((int*)t)[1] || (uint)(*(int*)t) > (uint)_Val;
		void* slot;
		CMTObjectFixedQuantity** element;
		if (outsideVector)
		{
			uint last = (uint)((int*)t)[1];
			if (last == (uint)((int*)t)[2])
			{
				// As in the first PushBack, the buffer may move here, which is why the inside path
				// works from an index.
				Reserve(t, 1u);
			}
			slot = (void*)((int*)t)[1];
			element = (CMTObjectFixedQuantity**)slot;
			bool constructed = false;
			try
			{
				if (slot == null)
				{
					constructed = true;
				}
				else
				{
					*(int*)slot = *(int*)_Val;
					constructed = true;
				}
			}
			finally
			{
				if (!constructed)
				{
					delete(element, slot);
				}
			}
			((int*)t)[1] += 4;
		}
		else
		{
			// The index is taken before Reserve can move the buffer.
			int index = ((int)_Val - *(int*)t) >> 2;
			uint last = (uint)((int*)t)[1];
			if (last == (uint)((int*)t)[2])
			{
				Reserve(t, 1u);
			}
			slot = (void*)((int*)t)[1];
			element = (CMTObjectFixedQuantity**)slot;
			bool constructed = false;
			try
			{
				if (slot == null)
				{
					constructed = true;
				}
				else
				{
					*(int*)slot = *(int*)((byte*)(*(int*)t) + index * 4);
					constructed = true;
				}
			}
			finally
			{
				if (!constructed)
				{
					delete(element, slot);
				}
			}
			((int*)t)[1] += 4;
		}
	}

	/// <summary>
	/// Same append as the first PushBack, for sbyte pointers.
	/// </summary>
	internal unsafe static void PushBack(std.StringVector* t, sbyte** _Val)
	{
		// Only the 4-byte pointer is copied into the vector; the characters it points to are not
		// duplicated, so the vector and the caller refer to the same text.
		bool outsideVector = (uint)_Val >= (uint)((int*)t)[1] || (uint)(*(int*)t) > (uint)_Val;
		void* slot;
		sbyte** element;
		if (outsideVector)
		{
			uint last = (uint)((int*)t)[1];
			if (last == (uint)((int*)t)[2])
			{
				Reserve(t, 1u);
			}
			slot = (void*)((int*)t)[1];
			element = (sbyte**)slot;
			bool constructed = false;
			try
			{
				if (slot == null)
				{
					constructed = true;
				}
				else
				{
					*(int*)slot = *(int*)_Val;
					constructed = true;
				}
			}
			finally
			{
				if (!constructed)
				{
					delete(element, slot);
				}
			}
			((int*)t)[1] += 4;
		}
		else
		{
			// The index is taken before Reserve can move the buffer.
			int index = ((int)_Val - *(int*)t) >> 2;
			uint last = (uint)((int*)t)[1];
			if (last == (uint)((int*)t)[2])
			{
				Reserve(t, 1u);
			}
			slot = (void*)((int*)t)[1];
			element = (sbyte**)slot;
			bool constructed = false;
			try
			{
				if (slot == null)
				{
					constructed = true;
				}
				else
				{
					*(int*)slot = *(int*)((byte*)(*(int*)t) + index * 4);
					constructed = true;
				}
			}
			finally
			{
				if (!constructed)
				{
					delete(element, slot);
				}
			}
			((int*)t)[1] += 4;
		}
	}

	/// <summary>
	/// Element count is the distance from first to last divided by 4; 16 bytes between them give 4
	/// elements.
	/// </summary>
	internal unsafe static uint Size(std.PluPriceVector* t)
	{
		return (uint)((((int*)t)[1] - *(int*)t) >> 2);
	}

	/// <summary>
	/// Returns the address of slot _Pos. The caller must keep _Pos below the count from Size,
	/// because nothing here checks it.
	/// </summary>
	internal unsafe static CMTObjectPluPrice** ElementAt(std.PluPriceVector* t, uint _Pos)
	{
		return (CMTObjectPluPrice**)((byte*)(*(int*)t) + _Pos * 4u);
	}

	/// <summary>
	/// Same append as the first PushBack, for CMTObjectPluPrice pointers.
	/// </summary>
	internal unsafe static void PushBack(std.PluPriceVector* t, CMTObjectPluPrice** _Val)
	{
		// When _Val already lies in this vector, the else path copies it by index, so appending
		// one of the vector's own elements stays correct across growth.
		bool outsideVector = (uint)_Val >= (uint)((int*)t)[1] || (uint)(*(int*)t) > (uint)_Val;
		void* slot;
		CMTObjectPluPrice** element;
		if (outsideVector)
		{
			uint last = (uint)((int*)t)[1];
			if (last == (uint)((int*)t)[2])
			{
				Reserve(t, 1u);
			}
			slot = (void*)((int*)t)[1];
			element = (CMTObjectPluPrice**)slot;
			bool constructed = false;
			try
			{
				if (slot == null)
				{
					constructed = true;
				}
				else
				{
					*(int*)slot = *(int*)_Val;
					constructed = true;
				}
			}
			finally
			{
				if (!constructed)
				{
					delete(element, slot);
				}
			}
			((int*)t)[1] += 4;
		}
		else
		{
			// The index is taken before Reserve can move the buffer.
			int index = ((int)_Val - *(int*)t) >> 2;
			uint last = (uint)((int*)t)[1];
			if (last == (uint)((int*)t)[2])
			{
				Reserve(t, 1u);
			}
			slot = (void*)((int*)t)[1];
			element = (CMTObjectPluPrice**)slot;
			bool constructed = false;
			try
			{
				if (slot == null)
				{
					constructed = true;
				}
				else
				{
					*(int*)slot = *(int*)((byte*)(*(int*)t) + index * 4);
					constructed = true;
				}
			}
			finally
			{
				if (!constructed)
				{
					delete(element, slot);
				}
			}
			((int*)t)[1] += 4;
		}
	}

	/// <summary>
	/// Same append as the first PushBack, for CMTObjectDescription pointers.
	/// </summary>
	internal unsafe static void PushBack(std.DescriptionVector* t, CMTObjectDescription** _Val)
	{
		bool outsideVector = (uint)_Val >= (uint)((int*)t)[1] || (uint)(*(int*)t) > (uint)_Val;
		void* slot;
		CMTObjectDescription** element;
		if (outsideVector)
		{
			uint last = (uint)((int*)t)[1];
			if (last == (uint)((int*)t)[2])
			{
				Reserve(t, 1u);
			}
			slot = (void*)((int*)t)[1];
			element = (CMTObjectDescription**)slot;
			bool constructed = false;
			try
			{
				if (slot == null)
				{
					constructed = true;
				}
				else
				{
					*(int*)slot = *(int*)_Val;
					constructed = true;
				}
			}
			finally
			{
				if (!constructed)
				{
					delete(element, slot);
				}
			}
			((int*)t)[1] += 4;
		}
		else
		{
			// The index is taken before Reserve can move the buffer.
			int index = ((int)_Val - *(int*)t) >> 2;
			uint last = (uint)((int*)t)[1];
			if (last == (uint)((int*)t)[2])
			{
				Reserve(t, 1u);
			}
			slot = (void*)((int*)t)[1];
			element = (CMTObjectDescription**)slot;
			bool constructed = false;
			try
			{
				if (slot == null)
				{
					constructed = true;
				}
				else
				{
					*(int*)slot = *(int*)((byte*)(*(int*)t) + index * 4);
					constructed = true;
				}
			}
			finally
			{
				if (!constructed)
				{
					delete(element, slot);
				}
			}
			((int*)t)[1] += 4;
		}
	}

	/// <summary>
	/// Element count, computed as for the CMTObjectPluPrice vector.
	/// </summary>
	internal unsafe static uint Size(std.PluDateVector* t)
	{
		return (uint)((((int*)t)[1] - *(int*)t) >> 2);
	}

	/// <summary>
	/// Slot address as for the CMTObjectPluPrice vector; _Pos must be below the count from Size.
	/// </summary>
	internal unsafe static CMTObjectPluDate** ElementAt(std.PluDateVector* t, uint _Pos)
	{
		return (CMTObjectPluDate**)((byte*)(*(int*)t) + _Pos * 4u);
	}

	/// <summary>
	/// Same append as the first PushBack, for CMTObjectPluDate pointers.
	/// </summary>
	internal unsafe static void PushBack(std.PluDateVector* t, CMTObjectPluDate** _Val)
	{
		// Same two paths as the other appends: a value from outside is copied directly, and one
		// from inside is found again by index after a possible Reserve.
		bool outsideVector = (uint)_Val >= (uint)((int*)t)[1] || (uint)(*(int*)t) > (uint)_Val;
		void* slot;
		CMTObjectPluDate** element;
		if (outsideVector)
		{
			uint last = (uint)((int*)t)[1];
			if (last == (uint)((int*)t)[2])
			{
				Reserve(t, 1u);
			}
			slot = (void*)((int*)t)[1];
			element = (CMTObjectPluDate**)slot;
			bool constructed = false;
			try
			{
				if (slot == null)
				{
					constructed = true;
				}
				else
				{
					*(int*)slot = *(int*)_Val;
					constructed = true;
				}
			}
			finally
			{
				if (!constructed)
				{
					delete(element, slot);
				}
			}
			((int*)t)[1] += 4;
		}
		else
		{
			// The index is taken before Reserve can move the buffer.
			int index = ((int)_Val - *(int*)t) >> 2;
			uint last = (uint)((int*)t)[1];
			if (last == (uint)((int*)t)[2])
			{
				Reserve(t, 1u);
			}
			slot = (void*)((int*)t)[1];
			element = (CMTObjectPluDate**)slot;
			bool constructed = false;
			try
			{
				if (slot == null)
				{
					constructed = true;
				}
				else
				{
					*(int*)slot = *(int*)((byte*)(*(int*)t) + index * 4);
					constructed = true;
				}
			}
			finally
			{
				if (!constructed)
				{
					delete(element, slot);
				}
			}
			((int*)t)[1] += 4;
		}
	}

	/// <summary>
	/// Same append as the first PushBack, for CMTObjectPluLabelFormatID pointers.
	/// </summary>
	internal unsafe static void PushBack(std.PluLabelFormatIDVector* t, CMTObjectPluLabelFormatID** _Val)
	{
		bool outsideVector = (uint)_Val >= (uint)((int*)t)[1] || (uint)(*(int*)t) > (uint)_Val;
		void* slot;
		CMTObjectPluLabelFormatID** element;
		if (outsideVector)
		{
			uint last = (uint)((int*)t)[1];
			if (last == (uint)((int*)t)[2])
			{
				Reserve(t, 1u);
			}
			slot = (void*)((int*)t)[1];
			element = (CMTObjectPluLabelFormatID**)slot;
			bool constructed = false;
			try
			{
				if (slot == null)
				{
					constructed = true;
				}
				else
				{
					*(int*)slot = *(int*)_Val;
					constructed = true;
				}
			}
			finally
			{
				if (!constructed)
				{
					delete(element, slot);
				}
			}
			((int*)t)[1] += 4;
		}
		else
		{
			// The index is taken before Reserve can move the buffer.
			int index = ((int)_Val - *(int*)t) >> 2;
			uint last = (uint)((int*)t)[1];
			if (last == (uint)((int*)t)[2])
			{
				Reserve(t, 1u);
			}
			slot = (void*)((int*)t)[1];
			element = (CMTObjectPluLabelFormatID**)slot;
			bool constructed = false;
			try
			{
				if (slot == null)
				{
					constructed = true;
				}
				else
				{
					*(int*)slot = *(int*)((byte*)(*(int*)t) + index * 4);
					constructed = true;
				}
			}
			finally
			{
				if (!constructed)
				{
					delete(element, slot);
				}
			}
			((int*)t)[1] += 4;
		}
	}

	/// <summary>
	/// Same append as the first PushBack, for CMTObjectPluImage pointers.
	/// </summary>
	internal unsafe static void PushBack(std.PluImageVector* t, CMTObjectPluImage** _Val)
	{
		bool outsideVector = (uint)_Val >= (uint)((int*)t)[1] || (uint)(*(int*)t) > (uint)_Val;
		void* slot;
		CMTObjectPluImage** element;
		if (outsideVector)
		{
			uint last = (uint)((int*)t)[1];
			if (last == (uint)((int*)t)[2])
			{
				Reserve(t, 1u);
			}
			slot = (void*)((int*)t)[1];
			element = (CMTObjectPluImage**)slot;
			bool constructed = false;
			try
			{
				if (slot == null)
				{
					constructed = true;
				}
				else
				{
					*(int*)slot = *(int*)_Val;
					constructed = true;
				}
			}
			finally
			{
				if (!constructed)
				{
					delete(element, slot);
				}
			}
			((int*)t)[1] += 4;
		}
		else
		{
			// The index is taken before Reserve can move the buffer.
			int index = ((int)_Val - *(int*)t) >> 2;
			uint last = (uint)((int*)t)[1];
			if (last == (uint)((int*)t)[2])
			{
				Reserve(t, 1u);
			}
			slot = (void*)((int*)t)[1];
			element = (CMTObjectPluImage**)slot;
			bool constructed = false;
			try
			{
				if (slot == null)
				{
					constructed = true;
				}
				else
				{
					*(int*)slot = *(int*)((byte*)(*(int*)t) + index * 4);
					constructed = true;
				}
			}
			finally
			{
				if (!constructed)
				{
					delete(element, slot);
				}
			}
			((int*)t)[1] += 4;
		}
	}

	/// <summary>
	/// Same append as the first PushBack, for CMTObjectPluTareID pointers.
	/// </summary>
	internal unsafe static void PushBack(std.PluTareIDVector* t, CMTObjectPluTareID** _Val)
	{
		bool outsideVector = (uint)_Val >= (uint)((int*)t)[1] || (uint)(*(int*)t) > (uint)_Val;
		void* slot;
		CMTObjectPluTareID** element;
		if (outsideVector)
		{
			uint last = (uint)((int*)t)[1];
			if (last == (uint)((int*)t)[2])
			{
				Reserve(t, 1u);
			}
			slot = (void*)((int*)t)[1];
			element = (CMTObjectPluTareID**)slot;
			bool constructed = false;
			try
			{
				if (slot == null)
				{
					constructed = true;
				}
				else
				{
					*(int*)slot = *(int*)_Val;
					constructed = true;
				}
			}
			finally
			{
				if (!constructed)
				{
					delete(element, slot);
				}
			}
			((int*)t)[1] += 4;
		}
		else
		{
			// The index is taken before Reserve can move the buffer.
			int index = ((int)_Val - *(int*)t) >> 2;
			uint last = (uint)((int*)t)[1];
			if (last == (uint)((int*)t)[2])
			{
				Reserve(t, 1u);
			}
			slot = (void*)((int*)t)[1];
			element = (CMTObjectPluTareID**)slot;
			bool constructed = false;
			try
			{
				if (slot == null)
				{
					constructed = true;
				}
				else
				{
					*(int*)slot = *(int*)((byte*)(*(int*)t) + index * 4);
					constructed = true;
				}
			}
			finally
			{
				if (!constructed)
				{
					delete(element, slot);
				}
			}
			((int*)t)[1] += 4;
		}
	}

	/// <summary>
	/// Same append as the first PushBack, for plain ints. The int is copied by value.
	/// </summary>
	internal unsafe static void PushBack(std.IntVector* t, int* _Val)
	{
		// _Val is compared against the vector's range like a pointer element, so an int taken from
		// this vector is found again by index after growth.
		bool outsideVector = (uint)_Val >= (uint)((int*)t)[1] || (uint)(*(int*)t) > (uint)_Val;
		void* slot;
		int* element;
		if (outsideVector)
		{
			uint last = (uint)((int*)t)[1];
			if (last == (uint)((int*)t)[2])
			{
				Reserve(t, 1u);
			}
			slot = (void*)((int*)t)[1];
			element = (int*)slot;
			bool constructed = false;
			try
			{
				if (slot == null)
				{
					constructed = true;
				}
				else
				{
					*(int*)slot = *_Val;
					constructed = true;
				}
			}
			finally
			{
				if (!constructed)
				{
					delete(element, slot);
				}
			}
			((int*)t)[1] += 4;
		}
		else
		{
			// The index is taken before Reserve can move the buffer.
			int index = ((int)_Val - *(int*)t) >> 2;
			uint last = (uint)((int*)t)[1];
			if (last == (uint)((int*)t)[2])
			{
				Reserve(t, 1u);
			}
			slot = (void*)((int*)t)[1];
			element = (int*)slot;
			bool constructed = false;
			try
			{
				if (slot == null)
				{
					constructed = true;
				}
				else
				{
					*(int*)slot = *(int*)((byte*)(*(int*)t) + index * 4);
					constructed = true;
				}
			}
			finally
			{
				if (!constructed)
				{
					delete(element, slot);
				}
			}
			((int*)t)[1] += 4;
		}
	}

	/// <summary>
	/// Same as the first Deallocate: delete(_Ptr), with t and the count not read.
	/// </summary>
	internal unsafe static void Deallocate(std.FixedQuantityAllocator* t, CMTObjectFixedQuantity** _Ptr, uint __unnamed001)
	{
		delete(_Ptr);
	}

	/// <summary>
	/// Frees only the block that holds the sbyte pointers; the strings they point to are not
	/// touched here.
	/// </summary>
	internal unsafe static void Deallocate(std.StringAllocator* t, sbyte** _Ptr, uint __unnamed001)
	{
		delete(_Ptr);
	}

	/// <summary>
	/// Frees the block with delete; t and the count are not read.
	/// </summary>
	internal unsafe static void Deallocate(std.PluPriceAllocator* t, CMTObjectPluPrice** _Ptr, uint __unnamed001)
	{
		delete(_Ptr);
	}

	internal unsafe static void Deallocate(std.DescriptionAllocator* t, CMTObjectDescription** _Ptr, uint __unnamed001)
	{
		delete(_Ptr);
	}

	/// <summary>
	/// Frees the block with delete; t and the count are not read.
	/// </summary>
	internal unsafe static void Deallocate(std.PluDateAllocator* t, CMTObjectPluDate** _Ptr, uint __unnamed001)
	{
		delete(_Ptr);
	}

	internal unsafe static void Deallocate(std.PluLabelFormatIDAllocator* t, CMTObjectPluLabelFormatID** _Ptr, uint __unnamed001)
	{
		delete(_Ptr);
	}

	internal unsafe static void Deallocate(std.PluImageAllocator* t, CMTObjectPluImage** _Ptr, uint __unnamed001)
	{
		delete(_Ptr);
	}

	internal unsafe static void Deallocate(std.PluTareIDAllocator* t, CMTObjectPluTareID** _Ptr, uint __unnamed001)
	{
		delete(_Ptr);
	}

	/// <summary>
	/// Frees the int block with delete; t and the count are not read.
	/// </summary>
	internal unsafe static void Deallocate(std.IntAllocator* t, int* _Ptr, uint __unnamed001)
	{
		delete(_Ptr);
	}

	/// <summary>
	/// Same walk as the first DeleteAll: DeleteFixedQuantity on each element, then Clear.
	/// </summary>
	internal unsafe static void DeleteAll(std.FixedQuantityVector* vDest)
	{
		if (vDest != null)
		{
			uint first = (uint)(*(int*)vDest);
			uint last = (uint)(*(int*)((byte*)vDest + 4));
			if (first != last)
			{
				uint count = (uint)((int)(last - first) >> 2);
				uint index = 0u;
				while (index < count)
				{
					// As in the first DeleteAll, the slot address is passed, and the bounds are
					// reread after each call.
					DeleteFixedQuantity(index * 4u + first);
					index += 1u;
					first = (uint)(*(int*)vDest);
					count = (uint)((*(int*)((byte*)vDest + 4) - (int)first) >> 2);
				}
				Clear(vDest);
			}
		}
	}

	/// <summary>
	/// Same walk as the first DeleteAll: DeletePluPrice on each element, then Clear.
	/// </summary>
	internal unsafe static void DeleteAll(std.PluPriceVector* vDest)
	{
		if (vDest != null)
		{
			uint first = (uint)(*(int*)vDest);
			uint last = (uint)(*(int*)((byte*)vDest + 4));
			if (first != last)
			{
				uint count = (uint)((int)(last - first) >> 2);
				uint index = 0u;
				while (index < count)
				{
					// As in the first DeleteAll, the slot address is passed, and the bounds are
					// reread after each call.
					DeletePluPrice(index * 4u + first);
					index += 1u;
					first = (uint)(*(int*)vDest);
					count = (uint)((*(int*)((byte*)vDest + 4) - (int)first) >> 2);
				}
				Clear(vDest);
			}
		}
	}

	/// <summary>
	/// Same walk as the first DeleteAll: DeleteDescription on each element, then Clear.
	/// </summary>
	internal unsafe static void DeleteAll(std.DescriptionVector* vDest)
	{
		if (vDest != null)
		{
			uint first = (uint)(*(int*)vDest);
			uint last = (uint)(*(int*)((byte*)vDest + 4));
			if (first != last)
			{
				uint count = (uint)((int)(last - first) >> 2);
				uint index = 0u;
				while (index < count)
				{
					DeleteDescription(index * 4u + first);
					index += 1u;
					first = (uint)(*(int*)vDest);
					count = (uint)((*(int*)((byte*)vDest + 4) - (int)first) >> 2);
				}
				Clear(vDest);
			}
		}
	}

	/// <summary>
	/// Same walk as the first DeleteAll: DeletePluDate on each element, then Clear.
	/// </summary>
	internal unsafe static void DeleteAll(std.PluDateVector* vDest)
	{
		if (vDest != null)
		{
			uint first = (uint)(*(int*)vDest);
			uint last = (uint)(*(int*)((byte*)vDest + 4));
			if (first != last)
			{
				uint count = (uint)((int)(last - first) >> 2);
				uint index = 0u;
				while (index < count)
				{
					DeletePluDate(index * 4u + first);
					index += 1u;
					first = (uint)(*(int*)vDest);
					count = (uint)((*(int*)((byte*)vDest + 4) - (int)first) >> 2);
				}
				// Clear runs only once every remaining slot has been handed to DeletePluDate.
				Clear(vDest);
			}
		}
	}

	/// <summary>
	/// Same walk as the first DeleteAll: DeletePluLabelFormatID on each element, then Clear.
	/// </summary>
	internal unsafe static void DeleteAll(std.PluLabelFormatIDVector* vDest)
	{
		if (vDest != null)
		{
			uint first = (uint)(*(int*)vDest);
			uint last = (uint)(*(int*)((byte*)vDest + 4));
			if (first != last)
			{
				uint count = (uint)((int)(last - first) >> 2);
				uint index = 0u;
				while (index < count)
				{
					DeletePluLabelFormatID(index * 4u + first);
					index += 1u;
					first = (uint)(*(int*)vDest);
					count = (uint)((*(int*)((byte*)vDest + 4) - (int)first) >> 2);
				}
				Clear(vDest);
			}
		}
	}

	/// <summary>
	/// Same walk as the first DeleteAll: DeletePluImage on each element, then Clear.
	/// </summary>
	internal unsafe static void DeleteAll(std.PluImageVector* vDest)
	{
		if (vDest != null)
		{
			uint first = (uint)(*(int*)vDest);
			uint last = (uint)(*(int*)((byte*)vDest + 4));
			if (first != last)
			{
				uint count = (uint)((int)(last - first) >> 2);
				uint index = 0u;
				while (index < count)
				{
					DeletePluImage(index * 4u + first);
					index += 1u;
					first = (uint)(*(int*)vDest);
					count = (uint)((*(int*)((byte*)vDest + 4) - (int)first) >> 2);
				}
				// Clear runs only once every remaining slot has been handed to DeletePluImage.
				Clear(vDest);
			}
		}
	}

	/// <summary>
	/// Same overlapping-safe copy as the first MoveRange, returning the end of the copied range.
	/// </summary>
	internal unsafe static CMTObjectFixedQuantity** MoveRange(std.FixedQuantityVector* t, CMTObjectFixedQuantity** _First, CMTObjectFixedQuantity** _Last, CMTObjectFixedQuantity** _Ptr)
	{
		uint num = (uint)((((int)_Last - (int)_First) >> 2) * 4);
		return (CMTObjectFixedQuantity**)((byte*)memmove(_Ptr, _First, num) + (int)num);
	}

	/// <summary>
	/// Same move as the first MoveRange; only the sbyte pointers are moved, not the characters they
	/// refer to, and the address past the last written slot is returned.
	/// </summary>
	internal unsafe static sbyte** MoveRange(std.StringVector* t, sbyte** _First, sbyte** _Last, sbyte** _Ptr)
	{
		uint num = (uint)((((int)_Last - (int)_First) >> 2) * 4);
		return (sbyte**)((byte*)memmove(_Ptr, _First, num) + (int)num);
	}

	/// <summary>
	/// Same memmove of 4-byte pointers as the first MoveRange, returning _Ptr plus the bytes moved.
	/// </summary>
	internal unsafe static CMTObjectPluPrice** MoveRange(std.PluPriceVector* t, CMTObjectPluPrice** _First, CMTObjectPluPrice** _Last, CMTObjectPluPrice** _Ptr)
	{
		uint num = (uint)((((int)_Last - (int)_First) >> 2) * 4);
		return (CMTObjectPluPrice**)((byte*)memmove(_Ptr, _First, num) + (int)num);
	}

	/// <summary>
	/// Same memmove of 4-byte pointers as the first MoveRange, returning _Ptr plus the bytes moved.
	/// </summary>
	internal unsafe static CMTObjectDescription** MoveRange(std.DescriptionVector* t, CMTObjectDescription** _First, CMTObjectDescription** _Last, CMTObjectDescription** _Ptr)
	{
		uint num = (uint)((((int)_Last - (int)_First) >> 2) * 4);
		return (CMTObjectDescription**)((byte*)memmove(_Ptr, _First, num) + (int)num);
	}

	/// <summary>
	/// Same memmove of 4-byte pointers as the first MoveRange; an empty range moves 0 bytes and
	/// returns _Ptr itself.
	/// </summary>
	internal unsafe static CMTObjectPluDate** MoveRange(std.PluDateVector* t, CMTObjectPluDate** _First, CMTObjectPluDate** _Last, CMTObjectPluDate** _Ptr)
	{
		uint num = (uint)((((int)_Last - (int)_First) >> 2) * 4);
		return (CMTObjectPluDate**)((byte*)memmove(_Ptr, _First, num) + (int)num);
	}

	/// <summary>
	/// Same memmove of 4-byte pointers as the first MoveRange, returning _Ptr plus the bytes moved.
	/// </summary>
	internal unsafe static CMTObjectPluLabelFormatID** MoveRange(std.PluLabelFormatIDVector* t, CMTObjectPluLabelFormatID** _First, CMTObjectPluLabelFormatID** _Last, CMTObjectPluLabelFormatID** _Ptr)
	{
		uint num = (uint)((((int)_Last - (int)_First) >> 2) * 4);
		return (CMTObjectPluLabelFormatID**)((byte*)memmove(_Ptr, _First, num) + (int)num);
	}
}
