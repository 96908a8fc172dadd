/*
 * Tests RegistryManager directly against the WIME key. Each test deletes the key first, so only
 * the values it stores are present.
 */
using System.Drawing;
using Microsoft.Win32;
using Xunit;

namespace WIME.Tests
{
    public class RegistryTests
    {
        private static void Store(string name, object value)
        {
            using (RegistryKey key = Registry.CurrentUser.CreateSubKey(App.SubKey))
            {
                key.SetValue(name, value);
            }
        }

        [Fact]
        public void APointOrCaptureStringThatFailsToParseFallsBack()
        {
            Registry.CurrentUser.DeleteSubKeyTree(App.SubKey, false);
            Store("PointImgCapture", "12,x");
            Store("ImgCaptureConf", "1,0,abc,True");
            Store("ImgOutputProperty", "0,0,99");

            Point point = new Point(5, 5);
            // "12,x" fails to parse, so Get returns false and resets the point to Point.Empty
            // instead of leaving (5,5).
            Assert.False(RegistryManager.PointImgCapture.Get(ref point));
            Assert.Equal(Point.Empty, point);

            RegistryManager.ImgCapture capture = new RegistryManager.ImgCapture();
            // One unparsable field, "abc", makes the whole capture setting fall back: trigger 0,
            // timeout 30, no continuous images, and the default image property.
            Assert.False(RegistryManager.ImgCaptureConf.Get(ref capture));
            Assert.Equal(0, capture.triggerType);
            Assert.Equal(30u, capture.triggerTimeout);
            Assert.False(capture.contImg);
            Assert.Equal(RegistryManager.ImgOutputProperty.DefaultValue(), capture.imgProp);

            // What parses is read, hexadecimal included.
            Store("PointImgCapture", "0x10,34");
            Assert.True(RegistryManager.PointImgCapture.Get(ref point));
            Assert.Equal(new Point(16, 34), point);
        }

        [Fact]
        public void BooleansAreStoredAsTextAndReadInAnyCase()
        {
            Registry.CurrentUser.DeleteSubKeyTree(App.SubKey, false);
            bool value = false;
            // With nothing stored, Get reports false but still gives the default, true.
            Assert.False(RegistryManager.AutoConnection.Get(ref value));
            Assert.True(value);

            Assert.True(RegistryManager.AutoConnection.Set(false));
            using (RegistryKey key = Registry.CurrentUser.OpenSubKey(App.SubKey))
            {
                Assert.Equal(RegistryValueKind.String, key.GetValueKind("AutoConnection"));
                Assert.Equal("False", key.GetValue("AutoConnection"));
            }

            Store("AutoConnection", "TRUE");
            Assert.True(RegistryManager.AutoConnection.Get(ref value));
            Assert.True(value);
            // A stored "yes" is present, so Get returns true. But it is not "True" in any case, so
            // the value read is false.
            Store("AutoConnection", "yes");
            Assert.True(RegistryManager.AutoConnection.Get(ref value));
            Assert.False(value);
        }
    }
}
