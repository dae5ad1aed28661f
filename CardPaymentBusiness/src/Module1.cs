using System.Runtime.InteropServices;

internal partial class Module1
{
	/// <summary>
	/// Forwards to the shared CXMLSAXObject handler by reinterpreting t.
	/// </summary>
	internal unsafe static void bbp(CMTXmlLegacyExtraText* t, sbyte* szElementName)
	{
		bwm((CXMLSAXObject*)t, szElementName);
	}

	/// <summary>
	/// U1 marshals the bool as a single byte for native callers.
	/// </summary>
	[return: MarshalAs(UnmanagedType.U1)]
	internal unsafe static bool bbr(CMTXmlLegacyExtraText* t, sbyte* szAttName, sbyte* szValue)
	{
		return bwn((CXMLSAXObject*)t, szAttName, szValue);
	}

	internal unsafe static void bbs(CMTXmlLegacyExtraText* t, sbyte* szMsg)
	{
		bwo((CXMLSAXObject*)t, szMsg);
	}

	[return: MarshalAs(UnmanagedType.U1)]
	internal unsafe static bool bbt(CMTXmlLegacyExtraText* t)
	{
		// Both calls get the int at offset 4 of t and the same value xu. The result is always
		// true.
		bwj(*(int*)((byte*)t + 4), xu);
		bwk(*(int*)((byte*)t + 4), xu);
		return true;
	}

	/// <summary>
	/// Appends the pointer held at *_Val, even when *_Val is an element of this same vector. Each
	/// slot is 4 bytes, so last advances by 4.
	/// </summary>
	internal unsafe static void bbu(std.di* t, CMTObjectETText** _Val)
	{
		// t holds first, last and end in words 0, 1 and 2. This is true when _Val lies outside
		// [first, last), and only then can _Val still be read directly after growth.
		bool outsideVector = (uint)_Val >= (uint)((int*)t)[1] || (uint)(*(int*)t) > (uint)_Val;
		void* slot;
		CMTObjectETText** element;
		if (outsideVector)
		{
			uint last = (uint)((int*)t)[1];
			// last equal to end means there is no spare slot, so room for one more element is made
			// before the write.
			if (last == (uint)((int*)t)[2])
			{
				bbv(t, 1u);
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
					*(int*)slot = *(int*)_Val;
					constructed = true;
				}
			}
			finally
			{
				if (!constructed)
				{
					delete((void*)element, slot);
				}
			}
			((int*)t)[1] += 4;
		}
		else
		{
			// _Val points into this vector's own storage, so its position is saved as an index
			// before bbv can move the buffer. After growth the value is reread from the new first
			// pointer at that index.
			int index = ((int)_Val - *(int*)t) >> 2;
			uint last = (uint)((int*)t)[1];
			if (last == (uint)((int*)t)[2])
			{
				bbv(t, 1u);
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
					constructed = true;
				}
			}
			finally
			{
				if (!constructed)
				{
					delete((void*)element, slot);
				}
			}
			((int*)t)[1] += 4;
		}
	}

	/// <summary>
	/// Releases the storage block at _Ptr.
	/// </summary>
	internal unsafe static void bbx(std.dj* t, CMTObjectETText** _Ptr, uint __unnamed001)
	{
		delete((void*)_Ptr);
	}

	/// <summary>
	/// Runs byc on each element address in turn, then bcb on the vector. A null or empty vector is
	/// left untouched.
	/// </summary>
	internal unsafe static void bby(std.di* vDest)
	{
		bool notNull = vDest != null;
		if (notNull)
		{
			uint first = (uint)(*(int*)vDest);
			uint last = (uint)(*(int*)((byte*)vDest + 4));
			bool notEmpty = first != last;
			if (notEmpty)
			{
				// A byte span over 4-byte slots: first 0x1000 and last 0x100C give 3 elements.
				uint count = (uint)((int)(last - first) >> 2);
				uint index = 0u;
				while (index < count)
				{
					byc(index * 4u + first);
					index += 1u;
					// first and count are reread after every call, so the loop follows the vector
					// if the call changes its buffer or length.
					first = (uint)(*(int*)vDest);
					count = (uint)((*(int*)((byte*)vDest + 4) - (int)first) >> 2);
				}
				bcb(vDest);
			}
		}
	}

	/// <summary>
	/// Copies the slots of [_First, _Last) to _Ptr and returns the address just past the copy.
	/// memmove keeps overlapping ranges correct, as when elements shift within one buffer.
	/// </summary>
	internal unsafe static CMTObjectETText** bbz(std.di* t, CMTObjectETText** _First, CMTObjectETText** _Last, CMTObjectETText** _Ptr)
	{
		// The shift then multiply keeps whole slots only: a 14-byte span copies 12 bytes, which is
		// 3 elements.
		uint num = (uint)((((int)_Last - (int)_First) >> 2) * 4);
		return (CMTObjectETText**)((byte*)memmove((void*)_Ptr, (void*)_First, num) + (int)num);
	}

	internal unsafe static void bcg(CMTXmlLegacyFixedQuantity* t, sbyte* szElementName)
	{
		bwl((CXMLSAXObject*)t, szElementName);
	}

	internal unsafe static void bch(CMTXmlLegacyFixedQuantity* t, sbyte* szElementName)
	{
		bwm((CXMLSAXObject*)t, szElementName);
	}

	[return: MarshalAs(UnmanagedType.U1)]
	internal unsafe static bool bci(CMTXmlLegacyFixedQuantity* t, sbyte* szNodeName, sbyte* szValue)
	{
		return bxc((CXMLSAXObject*)t, szNodeName, szValue);
	}

	[return: MarshalAs(UnmanagedType.U1)]
	internal unsafe static bool bcj(CMTXmlLegacyFixedQuantity* t, sbyte* szAttName, sbyte* szValue)
	{
		return bwn((CXMLSAXObject*)t, szAttName, szValue);
	}

	internal unsafe static void bck(CMTXmlLegacyFixedQuantity* t, sbyte* szMsg)
	{
		bwo((CXMLSAXObject*)t, szMsg);
	}

	[return: MarshalAs(UnmanagedType.U1)]
	internal unsafe static bool bcl(CMTXmlLegacyFixedQuantity* t)
	{
		// Same as bbt, using ym.
		bwj(*(int*)((byte*)t + 4), ym);
		bwk(*(int*)((byte*)t + 4), ym);
		return true;
	}

	[return: MarshalAs(UnmanagedType.U1)]
	internal unsafe static bool bct(CMTXmlLegacyHeadingFoot* t, sbyte* szAttName, sbyte* szValue)
	{
		return bwn((CXMLSAXObject*)t, szAttName, szValue);
	}

	internal unsafe static void bcu(CMTXmlLegacyHeadingFoot* t, sbyte* szMsg)
	{
		bwo((CXMLSAXObject*)t, szMsg);
	}

	[return: MarshalAs(UnmanagedType.U1)]
	internal unsafe static bool bcv(CMTXmlLegacyHeadingFoot* t)
	{
		// Same as bbt, using zu.
		bwj(*(int*)((byte*)t + 4), zu);
		bwk(*(int*)((byte*)t + 4), zu);
		return true;
	}

	[return: MarshalAs(UnmanagedType.U1)]
	internal unsafe static bool bdd(CMTXmlLegacyItem* t, sbyte* szAttName, sbyte* szValue)
	{
		return bwn((CXMLSAXObject*)t, szAttName, szValue);
	}

	internal unsafe static void bde(CMTXmlLegacyItem* t, sbyte* szMsg)
	{
		bwo((CXMLSAXObject*)t, szMsg);
	}

	[return: MarshalAs(UnmanagedType.U1)]
	internal unsafe static bool bdf(CMTXmlLegacyItem* t)
	{
		// Same as bbt, using aax.
		bwj(*(int*)((byte*)t + 4), aax);
		bwk(*(int*)((byte*)t + 4), aax);
		return true;
	}

	/// <summary>
	/// Stores the value at offset 0 and sets the flag byte at offset 4 to 1 to mark it present.
	/// result is returned so calls can chain.
	/// </summary>
	internal unsafe static ap* bdg(ap* result, EDescriptionType* t)
	{
		*(sbyte*)((byte*)result + 4) = 1;
		*(int*)result = *(int*)t;
		return result;
	}

	/// <summary>
	/// Same present-flag wrapper as bdg, for EUnitOfMeasure.
	/// </summary>
	internal unsafe static aq* bdh(aq* result, EUnitOfMeasure* t)
	{
		*(sbyte*)((byte*)result + 4) = 1;
		*(int*)result = *(int*)t;
		return result;
	}

	/// <summary>
	/// Returns the stored value only; the flag byte at offset 4 is not consulted.
	/// </summary>
	internal unsafe static EUnitOfMeasure bdi(aq* t)
	{
		return (EUnitOfMeasure)(*(int*)t);
	}

	/// <summary>
	/// Like bdi, this reads offset 0 without looking at the flag.
	/// </summary>
	internal unsafe static EPluDateType bdj(ar* t)
	{
		return (EPluDateType)(*(int*)t);
	}

	/// <summary>
	/// Same present-flag wrapper as bdg, for EImageType.
	/// </summary>
	internal unsafe static aw* bdk(aw* result, EImageType* t)
	{
		*(sbyte*)((byte*)result + 4) = 1;
		*(int*)result = *(int*)t;
		return result;
	}

	/// <summary>
	/// The double fills offsets 0 to 7, so here the set flag sits at offset 8.
	/// </summary>
	internal unsafe static cm* bdl(cm* result, double* t)
	{
		*(sbyte*)((byte*)result + 8) = 1;
		*(double*)result = *t;
		return result;
	}

	/// <summary>
	/// Same append as bbu for CMTObjectFixedQuantity pointers, growing through bdz.
	/// </summary>
	internal unsafe static void bdm(std.dq* t, CMTObjectFixedQuantity** _Val)
	{
		bool outsideVector = (uint)_Val >= (uint)((int*)t)[1] || (uint)(*(int*)t) > (uint)_Val;
		void* slot;
		CMTObjectFixedQuantity** element;
		if (outsideVector)
		{
			uint last = (uint)((int*)t)[1];
			if (last == (uint)((int*)t)[2])
			{
				bdz(t, 1u);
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
					delete((void*)element, slot);
				}
			}
			((int*)t)[1] += 4;
		}
		else
		{
			// The index is taken before bdz can move the buffer.
			int index = ((int)_Val - *(int*)t) >> 2;
			uint last = (uint)((int*)t)[1];
			if (last == (uint)((int*)t)[2])
			{
				bdz(t, 1u);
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
					delete((void*)element, slot);
				}
			}
			((int*)t)[1] += 4;
		}
	}

	/// <summary>
	/// Same append as bbu for sbyte pointers, growing through bea.
	/// </summary>
	internal unsafe static void bdn(std.dr* t, sbyte** _Val)
	{
		bool outsideVector = (uint)_Val >= (uint)((int*)t)[1] || (uint)(*(int*)t) > (uint)_Val;
		void* slot;
		sbyte** element;
		if (outsideVector)
		{
			uint last = (uint)((int*)t)[1];
			if (last == (uint)((int*)t)[2])
			{
				bea(t, 1u);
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
					delete((void*)element, slot);
				}
			}
			((int*)t)[1] += 4;
		}
		else
		{
			// The index is taken before bea can move the buffer.
			int index = ((int)_Val - *(int*)t) >> 2;
			uint last = (uint)((int*)t)[1];
			if (last == (uint)((int*)t)[2])
			{
				bea(t, 1u);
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
					delete((void*)element, slot);
				}
			}
			((int*)t)[1] += 4;
		}
	}

	/// <summary>
	/// Element count is (last - first) / 4. For example, 0x2000 and 0x2010 give 4.
	/// </summary>
	internal unsafe static uint bdo(std.ds* t)
	{
		return (uint)((((int*)t)[1] - *(int*)t) >> 2);
	}

	/// <summary>
	/// Returns the address of slot _Pos. The caller must keep _Pos below the count from bdo,
	/// because nothing here checks it.
	/// </summary>
	internal unsafe static CMTObjectPluPrice** bdp(std.ds* t, uint _Pos)
	{
		return (CMTObjectPluPrice**)((byte*)(*(int*)t) + _Pos * 4u);
	}

	/// <summary>
	/// Same append as bbu for CMTObjectPluPrice pointers, growing through beb.
	/// </summary>
	internal unsafe static void bdq(std.ds* t, CMTObjectPluPrice** _Val)
	{
		bool outsideVector = (uint)_Val >= (uint)((int*)t)[1] || (uint)(*(int*)t) > (uint)_Val;
		void* slot;
		CMTObjectPluPrice** element;
		if (outsideVector)
		{
			uint last = (uint)((int*)t)[1];
			if (last == (uint)((int*)t)[2])
			{
				beb(t, 1u);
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
					delete((void*)element, slot);
				}
			}
			((int*)t)[1] += 4;
		}
		else
		{
			// The index is taken before beb can move the buffer.
			int index = ((int)_Val - *(int*)t) >> 2;
			uint last = (uint)((int*)t)[1];
			if (last == (uint)((int*)t)[2])
			{
				beb(t, 1u);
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
					delete((void*)element, slot);
				}
			}
			((int*)t)[1] += 4;
		}
	}

	/// <summary>
	/// Same append as bbu for CMTObjectDescription pointers, growing through bec.
	/// </summary>
	internal unsafe static void bdr(std.dt* t, CMTObjectDescription** _Val)
	{
		bool outsideVector = (uint)_Val >= (uint)((int*)t)[1] || (uint)(*(int*)t) > (uint)_Val;
		void* slot;
		CMTObjectDescription** element;
		if (outsideVector)
		{
			uint last = (uint)((int*)t)[1];
			if (last == (uint)((int*)t)[2])
			{
				bec(t, 1u);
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
					delete((void*)element, slot);
				}
			}
			((int*)t)[1] += 4;
		}
		else
		{
			// The index is taken before bec can move the buffer.
			int index = ((int)_Val - *(int*)t) >> 2;
			uint last = (uint)((int*)t)[1];
			if (last == (uint)((int*)t)[2])
			{
				bec(t, 1u);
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
					delete((void*)element, slot);
				}
			}
			((int*)t)[1] += 4;
		}
	}

	/// <summary>
	/// Element count, computed as in bdo.
	/// </summary>
	internal unsafe static uint bds(std.du* t)
	{
		return (uint)((((int*)t)[1] - *(int*)t) >> 2);
	}

	/// <summary>
	/// Slot address as in bdp; _Pos must be below the count from bds.
	/// </summary>
	internal unsafe static CMTObjectPluDate** bdt(std.du* t, uint _Pos)
	{
		return (CMTObjectPluDate**)((byte*)(*(int*)t) + _Pos * 4u);
	}

	/// <summary>
	/// Same append as bbu for CMTObjectPluDate pointers, growing through bed.
	/// </summary>
	internal unsafe static void bdu(std.du* t, CMTObjectPluDate** _Val)
	{
		bool outsideVector = (uint)_Val >= (uint)((int*)t)[1] || (uint)(*(int*)t) > (uint)_Val;
		void* slot;
		CMTObjectPluDate** element;
		if (outsideVector)
		{
			uint last = (uint)((int*)t)[1];
			if (last == (uint)((int*)t)[2])
			{
				bed(t, 1u);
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
					delete((void*)element, slot);
				}
			}
			((int*)t)[1] += 4;
		}
		else
		{
			// The index is taken before bed can move the buffer.
			int index = ((int)_Val - *(int*)t) >> 2;
			uint last = (uint)((int*)t)[1];
			if (last == (uint)((int*)t)[2])
			{
				bed(t, 1u);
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
					delete((void*)element, slot);
				}
			}
			((int*)t)[1] += 4;
		}
	}

	/// <summary>
	/// Same append as bbu for CMTObjectPluLabelFormatID pointers, growing through bee.
	/// </summary>
	internal unsafe static void bdv(std.dv* t, CMTObjectPluLabelFormatID** _Val)
	{
		bool outsideVector = (uint)_Val >= (uint)((int*)t)[1] || (uint)(*(int*)t) > (uint)_Val;
		void* slot;
		CMTObjectPluLabelFormatID** element;
		if (outsideVector)
		{
			uint last = (uint)((int*)t)[1];
			if (last == (uint)((int*)t)[2])
			{
				bee(t, 1u);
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
					delete((void*)element, slot);
				}
			}
			((int*)t)[1] += 4;
		}
		else
		{
			// The index is taken before bee can move the buffer.
			int index = ((int)_Val - *(int*)t) >> 2;
			uint last = (uint)((int*)t)[1];
			if (last == (uint)((int*)t)[2])
			{
				bee(t, 1u);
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
					delete((void*)element, slot);
				}
			}
			((int*)t)[1] += 4;
		}
	}

	/// <summary>
	/// Same append as bbu for CMTObjectPluImage pointers, growing through bef.
	/// </summary>
	internal unsafe static void bdw(std.dw* t, CMTObjectPluImage** _Val)
	{
		bool outsideVector = (uint)_Val >= (uint)((int*)t)[1] || (uint)(*(int*)t) > (uint)_Val;
		void* slot;
		CMTObjectPluImage** element;
		if (outsideVector)
		{
			uint last = (uint)((int*)t)[1];
			if (last == (uint)((int*)t)[2])
			{
				bef(t, 1u);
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
					delete((void*)element, slot);
				}
			}
			((int*)t)[1] += 4;
		}
		else
		{
			// The index is taken before bef can move the buffer.
			int index = ((int)_Val - *(int*)t) >> 2;
			uint last = (uint)((int*)t)[1];
			if (last == (uint)((int*)t)[2])
			{
				bef(t, 1u);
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
					delete((void*)element, slot);
				}
			}
			((int*)t)[1] += 4;
		}
	}

	/// <summary>
	/// Same append as bbu for CMTObjectPluTareID pointers, growing through beg.
	/// </summary>
	internal unsafe static void bdx(std.dx* t, CMTObjectPluTareID** _Val)
	{
		bool outsideVector = (uint)_Val >= (uint)((int*)t)[1] || (uint)(*(int*)t) > (uint)_Val;
		void* slot;
		CMTObjectPluTareID** element;
		if (outsideVector)
		{
			uint last = (uint)((int*)t)[1];
			if (last == (uint)((int*)t)[2])
			{
				beg(t, 1u);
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
					delete((void*)element, slot);
				}
			}
			((int*)t)[1] += 4;
		}
		else
		{
			// The index is taken before beg can move the buffer.
			int index = ((int)_Val - *(int*)t) >> 2;
			uint last = (uint)((int*)t)[1];
			if (last == (uint)((int*)t)[2])
			{
				beg(t, 1u);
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
					delete((void*)element, slot);
				}
			}
			((int*)t)[1] += 4;
		}
	}

	/// <summary>
	/// Same append as bbu for plain ints, growing through beh. The int is copied by value.
	/// </summary>
	internal unsafe static void bdy(std.dy* t, int* _Val)
	{
		bool outsideVector = (uint)_Val >= (uint)((int*)t)[1] || (uint)(*(int*)t) > (uint)_Val;
		void* slot;
		int* element;
		if (outsideVector)
		{
			uint last = (uint)((int*)t)[1];
			if (last == (uint)((int*)t)[2])
			{
				beh(t, 1u);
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
					delete((void*)element, slot);
				}
			}
			((int*)t)[1] += 4;
		}
		else
		{
			// The index is taken before beh can move the buffer.
			int index = ((int)_Val - *(int*)t) >> 2;
			uint last = (uint)((int*)t)[1];
			if (last == (uint)((int*)t)[2])
			{
				beh(t, 1u);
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
					delete((void*)element, slot);
				}
			}
			((int*)t)[1] += 4;
		}
	}

	internal unsafe static void ber(std.dz* t, CMTObjectFixedQuantity** _Ptr, uint __unnamed001)
	{
		delete((void*)_Ptr);
	}

	internal unsafe static void bes(std.ea* t, sbyte** _Ptr, uint __unnamed001)
	{
		delete((void*)_Ptr);
	}

	internal unsafe static void bet(std.eb* t, CMTObjectPluPrice** _Ptr, uint __unnamed001)
	{
		delete((void*)_Ptr);
	}

	internal unsafe static void beu(std.ec* t, CMTObjectDescription** _Ptr, uint __unnamed001)
	{
		delete((void*)_Ptr);
	}

	internal unsafe static void bev(std.ed* t, CMTObjectPluDate** _Ptr, uint __unnamed001)
	{
		delete((void*)_Ptr);
	}

	internal unsafe static void bew(std.ee* t, CMTObjectPluLabelFormatID** _Ptr, uint __unnamed001)
	{
		delete((void*)_Ptr);
	}

	internal unsafe static void bex(std.ef* t, CMTObjectPluImage** _Ptr, uint __unnamed001)
	{
		delete((void*)_Ptr);
	}

	internal unsafe static void bey(std.eg* t, CMTObjectPluTareID** _Ptr, uint __unnamed001)
	{
		delete((void*)_Ptr);
	}

	internal unsafe static void bez(std.eh* t, int* _Ptr, uint __unnamed001)
	{
		delete((void*)_Ptr);
	}

	/// <summary>
	/// Same walk as bby: byn runs on each element, then bfy runs on the vector.
	/// </summary>
	internal unsafe static void bfa(std.dq* vDest)
	{
		bool notNull = vDest != null;
		if (notNull)
		{
			uint first = (uint)(*(int*)vDest);
			uint last = (uint)(*(int*)((byte*)vDest + 4));
			bool notEmpty = first != last;
			if (notEmpty)
			{
				uint count = (uint)((int)(last - first) >> 2);
				uint index = 0u;
				while (index < count)
				{
					byn(index * 4u + first);
					index += 1u;
					first = (uint)(*(int*)vDest);
					count = (uint)((*(int*)((byte*)vDest + 4) - (int)first) >> 2);
				}
				bfy(vDest);
			}
		}
	}

	/// <summary>
	/// Same walk as bby: bze runs on each element, then bfz runs on the vector.
	/// </summary>
	internal unsafe static void bfb(std.ds* vDest)
	{
		bool notNull = vDest != null;
		if (notNull)
		{
			uint first = (uint)(*(int*)vDest);
			uint last = (uint)(*(int*)((byte*)vDest + 4));
			bool notEmpty = first != last;
			if (notEmpty)
			{
				uint count = (uint)((int)(last - first) >> 2);
				uint index = 0u;
				while (index < count)
				{
					bze(index * 4u + first);
					index += 1u;
					first = (uint)(*(int*)vDest);
					count = (uint)((*(int*)((byte*)vDest + 4) - (int)first) >> 2);
				}
				bfz(vDest);
			}
		}
	}

	/// <summary>
	/// Same walk as bby: byz runs on each element, then bga runs on the vector.
	/// </summary>
	internal unsafe static void bfc(std.dt* vDest)
	{
		bool notNull = vDest != null;
		if (notNull)
		{
			uint first = (uint)(*(int*)vDest);
			uint last = (uint)(*(int*)((byte*)vDest + 4));
			bool notEmpty = first != last;
			if (notEmpty)
			{
				uint count = (uint)((int)(last - first) >> 2);
				uint index = 0u;
				while (index < count)
				{
					byz(index * 4u + first);
					index += 1u;
					first = (uint)(*(int*)vDest);
					count = (uint)((*(int*)((byte*)vDest + 4) - (int)first) >> 2);
				}
				bga(vDest);
			}
		}
	}

	/// <summary>
	/// Same walk as bby: byw runs on each element, then bgb runs on the vector.
	/// </summary>
	internal unsafe static void bfd(std.du* vDest)
	{
		bool notNull = vDest != null;
		if (notNull)
		{
			uint first = (uint)(*(int*)vDest);
			uint last = (uint)(*(int*)((byte*)vDest + 4));
			bool notEmpty = first != last;
			if (notEmpty)
			{
				uint count = (uint)((int)(last - first) >> 2);
				uint index = 0u;
				while (index < count)
				{
					byw(index * 4u + first);
					index += 1u;
					first = (uint)(*(int*)vDest);
					count = (uint)((*(int*)((byte*)vDest + 4) - (int)first) >> 2);
				}
				bgb(vDest);
			}
		}
	}

	/// <summary>
	/// Same walk as bby: bzd runs on each element, then bgc runs on the vector.
	/// </summary>
	internal unsafe static void bfe(std.dv* vDest)
	{
		bool notNull = vDest != null;
		if (notNull)
		{
			uint first = (uint)(*(int*)vDest);
			uint last = (uint)(*(int*)((byte*)vDest + 4));
			bool notEmpty = first != last;
			if (notEmpty)
			{
				uint count = (uint)((int)(last - first) >> 2);
				uint index = 0u;
				while (index < count)
				{
					bzd(index * 4u + first);
					index += 1u;
					first = (uint)(*(int*)vDest);
					count = (uint)((*(int*)((byte*)vDest + 4) - (int)first) >> 2);
				}
				bgc(vDest);
			}
		}
	}

	/// <summary>
	/// Same walk as bby: bys runs on each element, then bgd runs on the vector.
	/// </summary>
	internal unsafe static void bff(std.dw* vDest)
	{
		bool notNull = vDest != null;
		if (notNull)
		{
			uint first = (uint)(*(int*)vDest);
			uint last = (uint)(*(int*)((byte*)vDest + 4));
			bool notEmpty = first != last;
			if (notEmpty)
			{
				uint count = (uint)((int)(last - first) >> 2);
				uint index = 0u;
				while (index < count)
				{
					bys(index * 4u + first);
					index += 1u;
					first = (uint)(*(int*)vDest);
					count = (uint)((*(int*)((byte*)vDest + 4) - (int)first) >> 2);
				}
				bgd(vDest);
			}
		}
	}

	/// <summary>
	/// Same overlapping-safe copy as bbz, returning the end of the copied range.
	/// </summary>
	internal unsafe static CMTObjectFixedQuantity** bfg(std.dq* t, CMTObjectFixedQuantity** _First, CMTObjectFixedQuantity** _Last, CMTObjectFixedQuantity** _Ptr)
	{
		uint num = (uint)((((int)_Last - (int)_First) >> 2) * 4);
		return (CMTObjectFixedQuantity**)((byte*)memmove((void*)_Ptr, (void*)_First, num) + (int)num);
	}

	internal unsafe static sbyte** bfh(std.dr* t, sbyte** _First, sbyte** _Last, sbyte** _Ptr)
	{
		uint num = (uint)((((int)_Last - (int)_First) >> 2) * 4);
		return (sbyte**)((byte*)memmove((void*)_Ptr, (void*)_First, num) + (int)num);
	}

	internal unsafe static CMTObjectPluPrice** bfi(std.ds* t, CMTObjectPluPrice** _First, CMTObjectPluPrice** _Last, CMTObjectPluPrice** _Ptr)
	{
		uint num = (uint)((((int)_Last - (int)_First) >> 2) * 4);
		return (CMTObjectPluPrice**)((byte*)memmove((void*)_Ptr, (void*)_First, num) + (int)num);
	}

	internal unsafe static CMTObjectDescription** bfj(std.dt* t, CMTObjectDescription** _First, CMTObjectDescription** _Last, CMTObjectDescription** _Ptr)
	{
		uint num = (uint)((((int)_Last - (int)_First) >> 2) * 4);
		return (CMTObjectDescription**)((byte*)memmove((void*)_Ptr, (void*)_First, num) + (int)num);
	}

	internal unsafe static CMTObjectPluDate** bfk(std.du* t, CMTObjectPluDate** _First, CMTObjectPluDate** _Last, CMTObjectPluDate** _Ptr)
	{
		uint num = (uint)((((int)_Last - (int)_First) >> 2) * 4);
		return (CMTObjectPluDate**)((byte*)memmove((void*)_Ptr, (void*)_First, num) + (int)num);
	}

	internal unsafe static CMTObjectPluLabelFormatID** bfl(std.dv* t, CMTObjectPluLabelFormatID** _First, CMTObjectPluLabelFormatID** _Last, CMTObjectPluLabelFormatID** _Ptr)
	{
		uint num = (uint)((((int)_Last - (int)_First) >> 2) * 4);
		return (CMTObjectPluLabelFormatID**)((byte*)memmove((void*)_Ptr, (void*)_First, num) + (int)num);
	}
}
