/*
 * Exercises Module1's low-level helpers through raw pointers: vectors stored as three 4-byte words
 * (start of elements, end of elements, end of capacity), the allocator calls @new, Deallocate and
 * IsLive, typed optional values, and forwarders that record their calls. Pointers are held and
 * compared as int, which works only because the module's storage stays below 2 GB. Many overloads
 * differ only in pointee type, so function-pointer casts to void* signatures let one Theory run
 * every overload with the same body. Vectors start empty from NewVector, grow through PushBack or
 * Reserve, and are torn down by DeleteAll.
 */
using System;
using System.Linq;
using Xunit;

namespace CardPaymentBusiness.Tests
{
    /// <summary>
    /// Module1's vectors of 4-byte slots, optional values and XML forwarders, run on this
    /// machine's own architecture with the module's storage below 2 GB.
    /// </summary>
    public unsafe class Module1Tests
    {
        /// <summary>
        /// Twelve bytes hold the three pointer words. Zeroing all three gives an empty vector with
        /// no storage, the starting state for every vector in these tests.
        /// </summary>
        static int* NewVector()
        {
            int* v = (int*)Module1.@new(12);
            v[0] = v[1] = v[2] = 0;
            return v;
        }

        /// <summary>
        /// Each case takes one PushBack overload's address at its own typed signature and recasts
        /// it to a shared void* signature, so the same call can append through any overload. Any
        /// value of 9 or more falls to the IntVector overload.
        /// </summary>
        static delegate*<void*, void*, void> Append(int which)
        {
            switch (which)
            {
                case 0: return (delegate*<void*, void*, void>)(delegate*<std.ETTextVector*, CMTObjectETText**, void>)&Module1.PushBack;
                case 1: return (delegate*<void*, void*, void>)(delegate*<std.FixedQuantityVector*, CMTObjectFixedQuantity**, void>)&Module1.PushBack;
                case 2: return (delegate*<void*, void*, void>)(delegate*<std.StringVector*, sbyte**, void>)&Module1.PushBack;
                case 3: return (delegate*<void*, void*, void>)(delegate*<std.PluPriceVector*, CMTObjectPluPrice**, void>)&Module1.PushBack;
                case 4: return (delegate*<void*, void*, void>)(delegate*<std.DescriptionVector*, CMTObjectDescription**, void>)&Module1.PushBack;
                case 5: return (delegate*<void*, void*, void>)(delegate*<std.PluDateVector*, CMTObjectPluDate**, void>)&Module1.PushBack;
                case 6: return (delegate*<void*, void*, void>)(delegate*<std.PluLabelFormatIDVector*, CMTObjectPluLabelFormatID**, void>)&Module1.PushBack;
                case 7: return (delegate*<void*, void*, void>)(delegate*<std.PluImageVector*, CMTObjectPluImage**, void>)&Module1.PushBack;
                case 8: return (delegate*<void*, void*, void>)(delegate*<std.PluTareIDVector*, CMTObjectPluTareID**, void>)&Module1.PushBack;
                default: return (delegate*<void*, void*, void>)(delegate*<std.IntVector*, int*, void>)&Module1.PushBack;
            }
        }

        [Theory]
        [InlineData(0)] [InlineData(1)] [InlineData(2)] [InlineData(3)] [InlineData(4)]
        [InlineData(5)] [InlineData(6)] [InlineData(7)] [InlineData(8)] [InlineData(9)]
        public void Append_grows_on_demand_and_keeps_order(int which)
        {
            delegate*<void*, void*, void> append = Append(which);
            int* v = NewVector();
            // One 4-byte cell is the source for every append, so reading back 1000 to 1019 shows
            // the vector copied each value rather than keeping the address.
            int* value = (int*)Module1.@new(4);
            for (int i = 0; i < 20; i++)
            {
                *value = 1000 + i;
                append(v, value);
            }
            // End minus start is a byte count. Dividing by the 4-byte slot size gives 20 elements,
            // grown on demand from no storage at all.
            Assert.Equal(20, (v[1] - v[0]) / 4);
            for (int i = 0; i < 20; i++)
                Assert.Equal(1000 + i, ((int*)v[0])[i]);

            // Full vector, appending its own element 3: growth moves the buffer, the value is reread by index.
            while (v[1] != v[2])
            {
                *value = 7;
                append(v, value);
            }
            // The loop has filled the vector to capacity, so this append must reallocate while its
            // source still points at element 3 of the old buffer, which holds 1003.
            int oldFirst = v[0];
            append(v, (int*)v[0] + 3);
            Assert.NotEqual(oldFirst, v[0]);
            Assert.False(Module1.IsLive((void*)oldFirst));
            // v[1] points one past the last element, so index -1 reads the element just appended.
            Assert.Equal(1003, ((int*)v[1])[-1]);
        }

        [Fact]
        public void Count_and_slot_address()
        {
            int* v = NewVector();
            for (int i = 0; i < 5; i++)
            {
                int* value = (int*)Module1.@new(4);
                *value = i * 11;
                // Both overloads append to the same vector, so each value lands twice, giving 0,
                // 0, 11, 11, 22, and so on, ten elements in all.
                Module1.PushBack((std.PluPriceVector*)v, (CMTObjectPluPrice**)value);
                Module1.PushBack((std.PluDateVector*)v, (CMTObjectPluDate**)value);
            }
            Assert.Equal(10u, Module1.Size((std.PluPriceVector*)v));
            Assert.Equal(10u, Module1.Size((std.PluDateVector*)v));
            // Slot 2 lies 2 × 4 = 8 bytes past the start and holds the second copy of 11, the
            // value written when i = 1.
            Assert.Equal(v[0] + 8, (int)Module1.ElementAt((std.PluPriceVector*)v, 2));
            Assert.Equal(11, *(int*)Module1.ElementAt((std.PluDateVector*)v, 2));
        }

        /// <summary>
        /// Same recasting as Append, here for the DeleteAll overloads; any value of 6 or more uses
        /// the PluImageVector one.
        /// </summary>
        static delegate*<void*, void> Walk(int which)
        {
            switch (which)
            {
                case 0: return (delegate*<void*, void>)(delegate*<std.ETTextVector*, void>)&Module1.DeleteAll;
                case 1: return (delegate*<void*, void>)(delegate*<std.FixedQuantityVector*, void>)&Module1.DeleteAll;
                case 2: return (delegate*<void*, void>)(delegate*<std.PluPriceVector*, void>)&Module1.DeleteAll;
                case 3: return (delegate*<void*, void>)(delegate*<std.DescriptionVector*, void>)&Module1.DeleteAll;
                case 4: return (delegate*<void*, void>)(delegate*<std.PluDateVector*, void>)&Module1.DeleteAll;
                case 5: return (delegate*<void*, void>)(delegate*<std.PluLabelFormatIDVector*, void>)&Module1.DeleteAll;
                default: return (delegate*<void*, void>)(delegate*<std.PluImageVector*, void>)&Module1.DeleteAll;
            }
        }

        [Theory]
        [InlineData(0)] [InlineData(1)] [InlineData(2)] [InlineData(3)] [InlineData(4)] [InlineData(5)] [InlineData(6)]
        public void Destroy_walk_frees_each_element_then_empties_the_vector(int which)
        {
            int* v = NewVector();
            int[] elements = new int[6];
            for (int i = 0; i < elements.Length; i++)
            {
                // Each slot holds the address of its own 16-byte block, so DeleteAll has one block
                // per element to free. The addresses are kept in elements so they can be checked
                // afterwards.
                int* slotValue = (int*)Module1.@new(4);
                *slotValue = elements[i] = (int)Module1.@new(16);
                // The vector is filled through the IntVector overload and then walked by whichever
                // DeleteAll overload is under test, relying on the shared three-word layout.
                Module1.PushBack((std.IntVector*)v, slotValue);
            }
            int storage = v[0];
            Walk(which)(v);
            foreach (int element in elements)
                Assert.False(Module1.IsLive((void*)element));
            Assert.False(Module1.IsLive((void*)storage));
            // After the walk all three words are zero, the same state NewVector returns.
            Assert.Equal(new[] { 0, 0, 0 }, new[] { v[0], v[1], v[2] });

            // An empty vector with storage and a null vector are left alone.
            int* empty = NewVector();
            // Reserve gives storage for 4 slots but adds no elements, so the walk must leave both
            // the words and the storage as they were.
            Module1.Reserve((std.IntVector*)empty, 4);
            int[] before = { empty[0], empty[1], empty[2] };
            Walk(which)(empty);
            Assert.Equal(before, new[] { empty[0], empty[1], empty[2] });
            Assert.True(Module1.IsLive((void*)empty[0]));
            // This passes only if DeleteAll returns on a null vector without reading through it.
            Walk(which)(null);
        }

        /// <summary>
        /// Recasts the MoveRange overloads. The arguments are vector, first, last and destination,
        /// and the result is the end of the destination range.
        /// </summary>
        static delegate*<void*, void*, void*, void*, void*> Copy(int which)
        {
            switch (which)
            {
                case 0: return (delegate*<void*, void*, void*, void*, void*>)(delegate*<std.ETTextVector*, CMTObjectETText**, CMTObjectETText**, CMTObjectETText**, CMTObjectETText**>)&Module1.MoveRange;
                case 1: return (delegate*<void*, void*, void*, void*, void*>)(delegate*<std.FixedQuantityVector*, CMTObjectFixedQuantity**, CMTObjectFixedQuantity**, CMTObjectFixedQuantity**, CMTObjectFixedQuantity**>)&Module1.MoveRange;
                case 2: return (delegate*<void*, void*, void*, void*, void*>)(delegate*<std.StringVector*, sbyte**, sbyte**, sbyte**, sbyte**>)&Module1.MoveRange;
                case 3: return (delegate*<void*, void*, void*, void*, void*>)(delegate*<std.PluPriceVector*, CMTObjectPluPrice**, CMTObjectPluPrice**, CMTObjectPluPrice**, CMTObjectPluPrice**>)&Module1.MoveRange;
                case 4: return (delegate*<void*, void*, void*, void*, void*>)(delegate*<std.DescriptionVector*, CMTObjectDescription**, CMTObjectDescription**, CMTObjectDescription**, CMTObjectDescription**>)&Module1.MoveRange;
                case 5: return (delegate*<void*, void*, void*, void*, void*>)(delegate*<std.PluDateVector*, CMTObjectPluDate**, CMTObjectPluDate**, CMTObjectPluDate**, CMTObjectPluDate**>)&Module1.MoveRange;
                default: return (delegate*<void*, void*, void*, void*, void*>)(delegate*<std.PluLabelFormatIDVector*, CMTObjectPluLabelFormatID**, CMTObjectPluLabelFormatID**, CMTObjectPluLabelFormatID**, CMTObjectPluLabelFormatID**>)&Module1.MoveRange;
            }
        }

        [Theory]
        [InlineData(0)] [InlineData(1)] [InlineData(2)] [InlineData(3)] [InlineData(4)] [InlineData(5)] [InlineData(6)]
        public void Range_copy_handles_overlap_and_returns_the_end(int which)
        {
            int* p = (int*)Module1.@new(32);
            for (int i = 0; i < 8; i++) p[i] = i + 1;
            // Copying 1 to 5 from p to p + 2 overlaps forward. The expected 1, 2, 1, 2, 3, 4, 5, 8
            // matches a copy made from an untouched source, and the result is p + 2 + 5 = p + 7.
            Assert.Equal((long)(p + 7), (long)Copy(which)(null, p, p + 5, p + 2));
            Assert.Equal(new[] { 1, 2, 1, 2, 3, 4, 5, 8 }, new Span<int>(p, 8).ToArray());
            // The reverse overlap moves 1, 2, 3, 4, 5 from p + 2 down to p, giving 1, 2, 3, 4, 5,
            // 4, 5, 8 and returning p + 5. The vector argument is null in both calls, so MoveRange
            // works from the pointers alone.
            Assert.Equal((long)(p + 5), (long)Copy(which)(null, p + 2, p + 7, p));
            Assert.Equal(new[] { 1, 2, 3, 4, 5, 4, 5, 8 }, new Span<int>(p, 8).ToArray());
        }

        [Fact]
        public void Storage_release_gives_each_block_back()
        {
            void*[] blocks = new void*[9];
            for (int i = 0; i < blocks.Length; i++) blocks[i] = Module1.@new(16);
            // Each pointer type's Deallocate is called with no allocator and a count of 4. Every
            // block must stop being live, and the int* overload is then checked on a fresh block.
            Module1.Deallocate(null, (CMTObjectETText**)blocks[0], 4);
            Module1.Deallocate(null, (CMTObjectFixedQuantity**)blocks[1], 4);
            Module1.Deallocate(null, (sbyte**)blocks[2], 4);
            Module1.Deallocate(null, (CMTObjectPluPrice**)blocks[3], 4);
            Module1.Deallocate(null, (CMTObjectDescription**)blocks[4], 4);
            Module1.Deallocate(null, (CMTObjectPluDate**)blocks[5], 4);
            Module1.Deallocate(null, (CMTObjectPluLabelFormatID**)blocks[6], 4);
            Module1.Deallocate(null, (CMTObjectPluImage**)blocks[7], 4);
            Module1.Deallocate(null, (CMTObjectPluTareID**)blocks[8], 4);
            foreach (void* block in blocks) Assert.False(Module1.IsLive(block));
            void* last = Module1.@new(16);
            Module1.Deallocate(null, (int*)last, 4);
            Assert.False(Module1.IsLive(last));
        }

        [Fact]
        public void Optional_values_set_the_flag_and_read_the_value()
        {
            OptionalDescriptionType a = default; OptionalUnitOfMeasure q = default; OptionalPluDateType r = default; OptionalImageType w = default; OptionalDouble c = default;
            EDescriptionType d = (EDescriptionType)3; EUnitOfMeasure u = (EUnitOfMeasure)4; EImageType img = (EImageType)5; double x = 2.5;
            // SetValue returns the optional it was given, so its address compares equal.
            Assert.True(&a == Module1.SetValue(&a, &d));
            Module1.SetValue(&q, &u);
            Module1.SetValue(&w, &img);
            Module1.SetValue(&c, &x);
            // Setting stores the value and sets _Present to 1.
            Assert.Equal((d, (byte)1), (a._Value, a._Present));
            Assert.Equal((img, (byte)1), (w._Value, w._Present));
            Assert.Equal((2.5, (byte)1), (c._Value, c._Present));
            Assert.Equal(u, Module1.GetValue(&q));
            // r is never set, yet GetValue returns _Value while _Present stays 0, so reading does
            // not depend on the flag.
            r._Value = (EPluDateType)6;
            Assert.Equal((EPluDateType)6, Module1.GetValue(&r));
            Assert.Equal(0, r._Present);
        }

        [Fact]
        public void Forwarders_reach_the_shared_handler_with_the_same_arguments()
        {
            CMTXmlLegacyExtraText e = new CMTXmlLegacyExtraText { _Id = 41 };
            CMTXmlLegacyFixedQuantity f = new CMTXmlLegacyFixedQuantity { _Id = 42 };
            CMTXmlLegacyHeadingFoot h = new CMTXmlLegacyHeadingFoot { _Id = 43 };
            CMTXmlLegacyItem i = new CMTXmlLegacyItem { _Id = 44 };
            sbyte* s1 = (sbyte*)0x1000, s2 = (sbyte*)0x2000;
            // Received collects each call as its name followed by its arguments, and Answer sets
            // what OnAttribute and OnNodeValue return. Both are static, so they are reset before
            // use.
            Module1.Received.Clear();
            Module1.Answer = false;
            // bbp and bch are expected to be recorded as bwm and bcg as bwl, each with the same
            // struct and string pointers it was given. The addresses 0x1000 and 0x2000 are checked
            // only as numbers in the record.
            Module1.bbp(&e, s1);
            Assert.False(Module1.OnAttribute(&e, s1, s2));
            Module1.OnMessage(&e, s1);
            Module1.bcg(&f, s1);
            Module1.bch(&f, s1);
            Assert.False(Module1.OnNodeValue(&f, s1, s2));
            Module1.Answer = true;
            Assert.True(Module1.OnAttribute(&f, s1, s2));
            Module1.OnMessage(&f, s2);
            Assert.True(Module1.OnAttribute(&h, s1, s2));
            Module1.OnMessage(&h, s2);
            Assert.True(Module1.OnAttribute(&i, s1, s2));
            Module1.OnMessage(&i, s2);
            // Struct addresses are widened to long to match how the arguments were recorded.
            long pe = (long)&e, pf = (long)&f, ph = (long)&h, pi = (long)&i;
            object[][] expected = {
                new object[] { "bwm", pe, 0x1000L }, new object[] { "OnAttribute", pe, 0x1000L, 0x2000L }, new object[] { "OnMessage", pe, 0x1000L },
                new object[] { "bwl", pf, 0x1000L }, new object[] { "bwm", pf, 0x1000L }, new object[] { "OnNodeValue", pf, 0x1000L, 0x2000L },
                new object[] { "OnAttribute", pf, 0x1000L, 0x2000L }, new object[] { "OnMessage", pf, 0x2000L },
                new object[] { "OnAttribute", ph, 0x1000L, 0x2000L }, new object[] { "OnMessage", ph, 0x2000L },
                new object[] { "OnAttribute", pi, 0x1000L, 0x2000L }, new object[] { "OnMessage", pi, 0x2000L } };
            Assert.Equal(expected, Module1.Received.ToArray());

            Module1.Received.Clear();
            // Each of these returns true and records two calls, bwj then bwk, with the struct's
            // _Id and one value per struct type.
            Assert.True(Module1.bbt(&e));
            Assert.True(Module1.bcl(&f));
            Assert.True(Module1.bcv(&h));
            Assert.True(Module1.bdf(&i));
            Assert.Equal(new[] {
                new object[] { "bwj", 41, Module1.xu }, new object[] { "bwk", 41, Module1.xu },
                new object[] { "bwj", 42, Module1.ym }, new object[] { "bwk", 42, Module1.ym },
                new object[] { "bwj", 43, Module1.zu }, new object[] { "bwk", 43, Module1.zu },
                new object[] { "bwj", 44, Module1.aax }, new object[] { "bwk", 44, Module1.aax } }, Module1.Received.ToArray());
            // The four per-type values must all differ, so no two struct types share one.
            Assert.Equal(4, new[] { Module1.xu, Module1.ym, Module1.zu, Module1.aax }.Distinct().Count());
        }
    }
}
