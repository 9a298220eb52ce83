/*
 * Holds plain option values: an icon given by file name and index, and refresh flags where
 * fetching data is on and keeping position off unless set.
 */
namespace BankAfstemningUI.UiHelper {
    public struct EmbeddedIconInfo {
        public string FileName { get; set; }

        public int IconIndex { get; set; }
    }

    public class UpdateBehavior {
        public bool FetchData { get; set; } = true;

        public UpdateBehavior() {
        }

        public UpdateBehavior(bool fetchData, bool keepPosition) {
            FetchData = fetchData;
            KeepPosition = keepPosition;
        }

        public bool KeepPosition { get; set; }
    }
}
