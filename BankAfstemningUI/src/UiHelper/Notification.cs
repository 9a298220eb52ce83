/*
 * Turns a pipe-delimited text record into a notification object for the UI and attaches
 * per-severity display data. The constructor splits the record into a number, a severity code and
 * a text. Assigning Severity runs HandeIcons, which picks an icon file name, an embedded icon
 * string and, when the UI language is Danish, a localized hint text from the project resources.
 * Icon data is set only by the Severity setter, so a notification whose record failed to parse
 * keeps the default Info severity but has no icon or hint. HandeIcons reads the language from the
 * SystemData singleton on every severity change, so that singleton and its UserSettings must be
 * ready before any notification is built.
 */
using System;
using BankAfstemning;

namespace BankAfstemningUI.UiHelper
{
    public class Notification
    {
        /// <summary>
        /// Starts at Info without going through the setter, so this default alone fills no icon
        /// fields; IconName, IconPng and HintText stay null until Severity is assigned.
        /// </summary>
        private SeverityLevel _severity = SeverityLevel.Info;

        /// <summary>
        /// Expects "number|severity-char|text". For example, "12|W|Low balance" gives No 12,
        /// Severity (SeverityLevel)'W' and Info "Low balance". A null info throws
        /// NullReferenceException at the Split call.
        /// </summary>
        public Notification(string info)
        {
            var data = info.Split('|');
            // Any other part count leaves every property at its default. A message text that
            // itself contains '|' yields four or more parts and is dropped whole. A record with no
            // '|' yields one part and is dropped as well.
            if (data.Length == 3)
            {
                // Convert.ToInt32 throws FormatException for non-numeric or empty text and
                // OverflowException outside the Int32 range. A bad number therefore aborts
                // construction rather than being skipped.
                No = Convert.ToInt32(data[0]);
                // Only the first character of the middle part is used, cast by its character code:
                // 'W' becomes enum value 87, and "Warn" reads the same as "W". An empty middle
                // part throws IndexOutOfRangeException. Assigning through the property runs
                // HandeIcons immediately, before Info is set.
                Severity = (SeverityLevel) data[1][0];
                // HandeIcons never reads Info, so setting it after Severity has no effect on the
                // icon or hint chosen.
                Info = data[2];
            }
        }

        public int No { get; set; }
        /// <summary>
        /// Every assignment re-runs HandeIcons, even one that repeats the current value. This
        /// setter is the only path that fills the icon and hint properties.
        /// </summary>
        public SeverityLevel Severity
        {
            get { return _severity; }
            set
            {
                _severity = value;
                HandeIcons();
            }
        }

        public string Info { get; set; }

        /// <summary>
        /// These three have public setters, but a caller's values are overwritten the next time
        /// Severity is set. HintText is overwritten only under the Danish language setting.
        /// </summary>
        public string IconName { get; set; }
        public string IconPng { get; set; }
        public string HintText { get; set; }

        /// <summary>
        /// Maps the current severity to a fixed icon file name and a constant icon string, which
        /// are always set together. A value matching none of the cases, such as a character code
        /// with no named member, leaves all three properties unchanged.
        /// </summary>
        private void HandeIcons()
        {
            switch (Severity)
            {
                case SeverityLevel.Low:
                    IconName = "LowIcon_V1.png";
                    IconPng = "iVBORw0KGgoAAAANSUhEUgAAADIAAAAyCAYAAAAeP4ixAAAABHNCSVQICAgIfAhkiAAAByBJREFUaEPVmm9sE2Ucx3+3buOPyAbbYG0hgA6QoNsQMEMT2CJGNCqFdYtvkGF4YzSBRaMhMcLiG0kURqK8MYYhvmG2pYsxAZQw+Td0U2CYEAJGh/YGG4wNEca29vH7u+66tru2d9eOdE8yWu6eP7/P8/t791SiVLTGrilkGSwjiZaSkOaREDaSpJlEYhaRZMMSXfjeiXsy+vhw7Rqu/UYTJp2hV3Jvp0IEKalJPDdWkPDXkqD1ENBiYi6BMUcpQLuoynbUxPjQEOMgQkjkkV+F8B9g159NZvGIsUK0Y76d5LcepGrJb3ReYyDe60+RP9CARZ42upDu/kJcJiljA1VaW3WPQUf9IG75Y/T/0MjkSfatp0pbrd45EoM09uSQpf8gJnxR76Qp6yfEGQpkOKja2p1ozvggXt9s8tOPUNyCRBON2X1BiHCZq8k540q8NWKDNPkW0pB0CoPzx0xI3ROLXrJYVpKj8GKsIdog7m4r0UDbcA7QvdwYd7xBFrGcHPa/tdYZDdIoLJQhtyIULhljwYxPL8RFCtiWaIXn0SAPPzoZAxL0CTlt26IHRYK4OhejlLhgMksbE8h8b4E8U0zrC38PnyISxC3DL1AvpXsT1AatLNcG8XRWodhrTHeGEfmkKmR/l/r/EY24ZQ5tT44fEGpF5n8mEsTtew6hlnNGSlp5fjZqSqLygmxlvubuAeXzp5vBz5Q1kVFGzsKfeb6gRtzyl/h3czILOKwTaeOcSeSwTYw7TUPHffLK/dTU2Z/McsNjxV6qtL89AuKS+4A01czMDLC7ZCrNnRx8HLnQN6QI2jsYoPO9g8q10twsys3KUCBLcjKVa3/d81PthTvkTQZIiB5y2vOCIO7rZUSBFqMQuVkSHSqbHjKfPVf/o4aOe3QeIPFaKUC2Fk1RtMeNzW7d2R6AszGaaMJSQs6Z7QDxvQ+enUamYGGOr8zHLkuK3de09So7rLYaCLkWmmItcGPtsJb2X7sf6sMabFiWS6vgTwxRceJmwk3QlFFI75DT+oVELt9BlCPVekFYyN3FOQpE3aW7tOPSv6GhDHhoxfSQmXUMw80ZNjvW1qa22xEC71j0KG1fNEWBqW3vg1ZHYHXK9BWi12YGOQeQUj2DWNBzzxcoXTf92huxKO8w32NANjMGVM2Fr7HAW4oeUa4tOdY9SoP7luaa1cwJgKwCiD5HDzenaAjF1lfmKWZS236H6gGi1bYCZHfxVMUvKk7eiujCmjYFI4QPDj+LQQbg8lnxNMI7yrvNu64Fwdf/XDNDiVil2O147Tzm4cg173BXhFZ4jArD/sZa0xkABDSSAWeXE4YL74ppivPuh/3WwKSiGyfA49AIm9RWaCReq4dG2MQqTtyiZo0E2QAT44jGwWHdWZ2vvPzZrBHfA/hIMAXHaCoIOyJr5GGAcMJ0tOgEycycz+H3JsKvklRiNTYtNgmOPvFMi6MSm0SypsXRjk1Up2kRZVMBa+QKNFIUd3XcZGdvRu7IAZRZZ1dDLeeecphWeFP9ow9RrdxoTqm0SayRH6CR1YlA+H48GHZ41hqDctSqiwq/2xF+OWqxoLzb0QmUI5YpCKIOOPtcdva9kPEtPSBqZKlHQmSBOVdwUlQbgzYsmxZRT/G98DqsJkZCZAiuEEzUXocB8hJrBFWvxNWv7hauGc4JbGrRO8wFYnSJEp61eQ6uELjUZ59wtPSYK1GIPgPIe5xHnkAeuaSbYrgjBwAvyhFOgtxYyD1X7yYUhgG2oGhkn+DG/sIQuh07WlBBa/DYe0R9HrmO+zjPMN64jK9HGR9eT3nl+9Q7IAA1XMbnoIzPllDGT1L8jBtrgU1JK5folkLQHUDkcP8giEvehW+6XxhrLcRAbE5qeR5LGE6qnOxM+MLoKQV9A5ANIyCHukopMHRO904k6MiZnlt5wQTls7n7QfAz1Y+6JF7AEyLeTYcfK7h9eGaX8Ow+XpqQAWFXpQ17i+J7DSBN4wUDLxL3AeTN0SBBX8E7X1o2TmAOIOy+oQ0SPFprHxcgfAjktIdcYfRLbJevDrXXR+MCxu+fTNWzlWdj7WMFS+cvuDd2B56p2iVB6xB+vdogfFU5cpP4DR4OfNK6fQ0/2RgbhO945EUUEKdgZtPTFkXQXcqzFlCF1B//MNTVNZ9o6AgMcF7awvCrrPXWbxMfT3v+ycMRsQsw5WkJI6gJfuJIDKJK75Y/xdd30xImM8uuH4QJgu+J+dllLM9RvsePbHbiRzYnQ5v2nZxPgxaYeWA+DqOK8LcQ9xaMvFgUdcZA1Jk9vtex2DZMVJwyDQlxDOa7HWXHaUNzem6U4BdKi82BhMytE+d4ASfSUSUuPW5IAO4sCMcZ4gBl0ue01n7Z8PiwAcmBhK8c3JmXcekxCIgfmwnkIMmKXS4MCky38NkDwf9An9P4EVoLnJQPX1PS/gevn/sj6eGWVAAAAABJRU5ErkJggg==";
                    // string.Equals here is ordinal and case-sensitive, so "DA" or "da-DK" does
                    // not match. For any other language HintText is not assigned and keeps its
                    // previous value, which is null on a fresh notification. A null Language
                    // throws NullReferenceException at this call.
                    if (SystemData.Instance.UserSettings.Language.Equals("da"))
                        HintText = Properties.Resources.Notification_HandeIcons_Notifikation;
                    break;
                // Info is the field's default, but this case runs only when Info is assigned
                // explicitly, as from a parsed record.
                case SeverityLevel.Info:
                    IconName = "InformationIcon_V1.png";
                    IconPng = "iVBORw0KGgoAAAANSUhEUgAAADIAAAAyCAYAAAAeP4ixAAAABHNCSVQICAgIfAhkiAAABP5JREFUaEPVml1sFFUUx/93ZymWFGkslO5uSUBpwYB8iDVVjB+xxo8o1nbb6AOaKC9GX4gGQmI0xBdrlPigvBijEX1o3V1LDIkgvmiBaInEQmKQ+ODHzLZF6heJCN09/m/H3bbutt3p3p3s3gQ6O3Pv/57f3Dnn3rlnFEyUvtEaWFdaobAFolZBJAyllgPSCKgwuxjlcZLXHNaxee4nnvsGC6uP48Ha30yYoIoSSYzcAknthKCDBlrz0BK2OYI09qErfGQe7bNNvIOIKCSch2j8bt71W4vpfFpbkSHq9SAV6kW3SnnV9QbSP3wDUun32MmNXjsquL7IWajAdnSGBgtuw4qFg8Sdl1n/BS/iRdZ9A53hnYVqzA3SN7YE1qVeCt5bqKixeiLHkQ60ozt0fi7N2UH67RVI4SgHrnkuoZJdFzDCBdsQrT83Wx8zgxy012BcDbDx0pIZWbCw/A7Luh3tDadnapIfJH4+BFw++d8cUHB3Ja44Akta0B75OV8/uSB9YiHgDDIUbi6xYd7lRU4jHd6cLzzngvgfnbwBCV5BNLzn/42mg8SS67iU+Haes7Q3g+ZfWzjPbEBHw5mpEtNB4g79guulci+CkxyVlvwgiWQXF3t95c4waZ/q4uwfy/yeHJG4o0PbelMgT61chMcaq7NybQMXTElndAY58988HSRub2Wo1XOGsdKzfjF2Nddk9VQiaUw7KySBVkQbvtK/3RGJO2/z/x0me/IFBLIfnZFnJkFizh9EutokiA+PFgOsjCEaqXNB4sOtQPqESQhftcTaiOjyIYLYu8jTY6pz/Uhtqa3KkSuBs7t9iHoW0dBbCjG7l8uRblMgR2+rw931uSAlcXbX6HcYvXZokFME2WQK5MOWWmytq0K1pVC/MFDaqOWqf0GQOwhi3tG1uj9RSz9aYtPhGzXIZbr8AlMjktHxDYQoHJEAnd3RWzLGi48gQKpKj4j9D30k1zuLRPMVJBhs0uH3V4bfiUnFZPEVpArL9Iic44isNgnhq7PrzjrDSo/IZxyRtgoG+ZEgK7Wz7yfE0xUM8ilB7tcjwlWv0qtfo8VHH3mdIM/reWQt55HvTFHoVW9zjYW1i4PYFroqK/vq9xcnjnef+ctUV66O4D6+9h7OvI8M8xTzGcWXmdZaGWWjay7Bn4RYorVdkJizj0cFbxjPhuszyAcE2T4J8vHoJqTHTxU/Hn4ryD18Q+Te9NS0QtzmO7viu3ulFHEIEck+slmz4/Y2ghysFAx6+bsEeTIXxPUV7vnipgqBOcCw+3h+EDe1NlQRIDoJFI1kXSF3Eztm7+Xa68WKgEmlFqF7xd/TnT1juU4rWMmv+bN0CU9Td0nwCMNvf34QfXYi5ab0Dh4TPmVd3qefPDEziL6ScK5HWgb4mF1TtiiCi6gLLcNd6tLsydDYaBMwfpiRbFXZwuitrI7QR3OnpxO/1DFFHCPMnWUJIzhIP2mfGyRjfdx5jYfPlSVMcEGkcBBN4O4T63cXY3mUPDfmED+y6eFHNl9mr33iLMUVi495uon7WKv5bw2vNU9uLMpebyAZ5YT9KDvbQ6ENxkZI5HM+vi9x2XHMk2ZiZCO/UFo3P5Ds45ZkHi8d5Rqtk6eu82SArixgOkMOIIg38XDkrOf2UxoUBzK1Z/fOPMBT19JAfmwmnINUiHe5wTUYF/h3jIb/wDrHuIt+gk6qk69Gyr/lQIAUCJcADwAAAABJRU5ErkJggg==";
                    if (SystemData.Instance.UserSettings.Language.Equals("da"))
                        HintText = Properties.Resources.Notification_HandeIcons_Information;
                    break;
                // Each remaining case follows the same pattern as the ones above: file name, icon
                // string, then a Danish-only hint taken from its own resource entry.
                case SeverityLevel.Warning:
                    IconName = "WarningIcon_V1.png";
                    IconPng = "iVBORw0KGgoAAAANSUhEUgAAADIAAAAyCAYAAAAeP4ixAAAABHNCSVQICAgIfAhkiAAAA9BJREFUaEPVmklPFEEUgF8NCUajicSIzBCiRoNLPHjx5k0PJN5mhlX2zeUHqP/A6N0dFRdcsLu9qtGb/gOiASVKzHTLuFwkJhiG8hXjDDTT012rjH0gIal67331Tb2umgwBk8/T7EHILTiYYh5isWZI1k2YSkdMBV6Ka7tv8e++vzneQSqx31Q+cyCWmwIClq9wAilIJpgh7Y85EL+NQuHGrJgBsb00AH0SuOwU0pBO2LqVGALx7Y3VNRuxoh/E8ZqB0vHwFSfNkIr794+iIv0gwXvDuBW9IJbXAoQ+5lpcQlogGQ/eR1wB/IP0gvDZMNLB9IHYX1oBFh8JLSYlrZCOR+wnvoh6QCiNgeNNYcpdfGmLo7R1MD0gTqYNKHkoCJEfrsmKOoi8Da17RR3EyrQDIQ+kbBQnxdogVcfX7cokUgNRt1EoaxpbcSMuyKLsgqiB2G4HJh6TTe6bR2g7JOvFut6KAPIg+mxosSIPYrmdeN+4F2bj5eEtcKS2ujhk5lcOdjzLlp9CaQek66W6nxwIp43VIJNzC7D3xdcwdum9Igdiu11Yzd2ovTF2aDN0NKwvDnuV/Q1HX3+PmnYcr8TCXVAchNMGq/bCgU1wpnGjKIiUFXEQx+vG+8adqGVVAAHce514txfqhmIgAjaUQACErYiBWF4P3jdGeWywMefwY3UeP16F5+LUHJyd+Mk3nUIX3u3v8w1mEnkfQRuFsDQZlwMRtMIPYnu9eFS9zcutAQTT8VvhAxmnVVDlfkSBDf8URMAKH4jj9WGnuiUKwcav/Gg1vfkBz2fnRcN043sl9ATBAkaDKNhgCWaPbYPadbGl4onjiUKw8VwdLBrEyvTj8fqmTAVszqemWti+oUoFBFeA9OAxP/QkEQ6iaEMbCIeVcBA7M4DLMSJrg81j75Ka6nwa7ndIUEJKevEbl7InivIgGmyoLEDA3GnIxfdAC8kFxS0PYmcG0cYNzcUohiN9+J3xKD+IJhvCF6tITPoZcomdQVaCjVjuEDbm65FxIwboB2E9nPRjBys5YZSCaLLBGI2AQLCVUhDbHcYarqnaMAeCkSkdwLu976ThB9FoQ8dClI9RasUPYrsncPJVs0Voir7KyjLIOK3GE+4HmROuptIEw/itLINY7knsVFcEo63xcDoIqfqlc2AehNmIeTP4X90aVyaYftlKHsTyTuFd/LJglAoZTofQygj5f20U1jFvhYDtncbGfKlClleuDArD+LOXzHt87e+Wi1AhsyidRBA3i5t8a4WUJFuGR8Bxk/jKx8sTqZGNssbzvmGjGvwD/XyHqZ2lSpUAAAAASUVORK5CYII=";
                    if (SystemData.Instance.UserSettings.Language.Equals("da"))
                        HintText = Properties.Resources.Notification_HandeIcons_Advarsel;
                    break;
                case SeverityLevel.Critical:
                    IconName = "CriticalIcon_V1.png";
                    IconPng = "iVBORw0KGgoAAAANSUhEUgAAADIAAAAyCAYAAAAeP4ixAAAABHNCSVQICAgIfAhkiAAAA9tJREFUaEPtWc1yEkEQ7lmiJagVKC11wyGxyktOMeXJiyE3L1Yg4DnJE5g8QcgTyBuEnIUCH8AKePEo8ZKLVeESUuVfwJ+kSpMde2bZMCDLzuwuUFa2uVDLTHd//XX39A4Ehi3FwxpQ/GTi88M0RYapHF4dJUCju9yGNjEPqTu1YdkbHRCDLMJzvRIAcYjAJWOkdBwF4+QAKKlBKJyCVKwplSJijaimVqGRAwIvsE2kIDNVdrInx0jpaAYMesCVUYpgIotSYNwCKTTyCGKl7fwGpKdy/gBhWopHq4hiWwkMZ/L02Oxa4ZgUeBEEhR1kA+06ixwjlh5XYD495NtlWq9LEEy9GpB+zPh10Fk1wdNXngkrxupAesH4ddAVG3VUPe0GhDtGrBAUGknkc8a2EFmhh9AtA9fwGgHmKMCyXu2b8U76HMrEHSN2SlkNUbqEAJMD7VLAdkrKkNF3nMtYboU/QMwmsIkmzejLSx3PpqwfgLwBMQ/KlxhdBOJFaB60yIZUe7YxYwJhBx415oBEqtLKGIjzk10gxGyvbZmJhGBz9iasToeh1jqD+Tef5RCqHLRdPmt7kNLrJhD2zgBkjn9nCgmpAKEVWI6/7uuFDYj1B9c5iOgVU+3W/k/I7v+QA2LZHjQ1mA1hAX1MCAGsYsNJWECyCITl+L/CCjMUXutiqtAoo8IlcXH+URRWkAUm1S+/YX2vxRlRFmYvM5W62MeDdrpt30DoFqTj2e4a4bORkUAl2HXaDDGN4llRbKzjE6yLjlSe3IKF21f5g40P3yH38Zey/90byBqk9Tx/VsLJwDh73/md7uH3MhhaRXy/sS92MxKMwmhHaXsKBnzWFouJ1h8KyXffoIJseBfaxOK/f5EFZltvYmZU7GpYrWsVD7NiCib1a1B6HON+L7796hMIKwxmysgGRRXIRVNgBX3w9C4vbH/Sqcdl1nQU5jh5IOI7CdrMYnfanL3BCzuBbAxFNILppddldMsDEUd41Nx8dg8mkQ12TrjqTjLegVD0DusVgHTqg6VTHdOKnRHeO9QgD+XrxBUQqWD6sigAMiCMPa3Xl4A7KlFhRHzF7FXMBzkNr3+wc4wTCOuY50apd0AV3M0RKDSaOMdM2gbHuo8aJxDxWqmfoxRahI/wZwNeiKz72nECYc4zMHYyAe0x3jFXccG4gQzjHJHB7c8alWKXtRgwIhupvlUsPQEHJ7uXOMvvDWrkfx5RZHkOupZspEbVtTpXRV48U9vbc+UzaLN8+1VzYeSrLxGQ4iH+Aer1tt0rQXhbn46veUutAIhXFsT9ASNCNILUGm1q/QVvNvKcv9UmLwAAAABJRU5ErkJggg==";
                    if (SystemData.Instance.UserSettings.Language.Equals("da"))
                        HintText = Properties.Resources.Notification_HandeIcons_Kritisk_fejl;
                    break;
                case SeverityLevel.Event:
                    IconName = "EventIcon_V1.png";
                    IconPng = "iVBORw0KGgoAAAANSUhEUgAAADIAAAAyCAYAAAAeP4ixAAAABHNCSVQICAgIfAhkiAAAAlpJREFUaEPtWstNw0AQnTUUwAkpcAAqACogdEAInEMHkAqACoAOwpkYSoAOCBXgHOJInLgDHmZtEUPidcbsxBhlV4qUz3jfvHnzWStWwF03wzqo6AKU2gLEHqDXhsPaA/dylp0FhmIB3L1sQfR2D6CWUnt8Bc/bhkYtYO0xzcgSg0fEH5wRidNJX/Acmqv0m8CyxGASCXUK7cyWiB2GI5KoI5laEorobuFFLUC1PkqfhcU2NJZ78WefAaKL9eP9olC12GIoDCDyrnX3VNAN90DB3YQDkdodtVcOkTgYSJ2twJLCQGgQkcFjPBvGlxRIHi8pDJpritIGM7GkQMogQhiOyETX+ssaYSvSDTukXSt3INoSscTgptYJkchqrW1orlzGBG2J+KEVhpnI+LDzBzRT1GaqCj7ROSvtdsazUl61jw1UC4wcIhBQtDd+uBFHDekErF5HSnwZ+OEzvU0HKm+ciGHkEdGupKmT55g5LTh0RDCmESEB4AQOVq6MHvlDOt7jGcdjo800jG54TM0mqUXDmk4kuTCgdNKd62G0D+Ievdevoulk8iUDA+oUpCMOBpeIVcDLuNgRKSPKRTBEFMH9Wiamuh3++F7a7vvmjsj3aEhHmrufU8RUfNwISts5RYq0w7JtRbpW2U5n4c0HEenilN6PXezSwNL7OSJfEZj1GYqrnFPk3ypShfnA9WE+5gg3GlWwy1WE2z2k7X4TGEdklneITpEq3/lx1ZmPGuFGowp2WpGAHFmrgjMWPvSJiOnJH4ttS78Uz5OHahIyR/9QmT797dDRj1p9Ag9rcMRxmbDGAAAAAElFTkSuQmCC";
                    if (SystemData.Instance.UserSettings.Language.Equals("da"))
                        HintText = Properties.Resources.Notification_HandeIcons_Begivenhed;
                    break;
                // Last mapped severity. Nothing in the switch clears HintText, so if the language
                // changes away from "da" between two Severity assignments, the earlier Danish hint
                // stays in place.
                case SeverityLevel.Hint:
                    IconName = "HintIcon_V1.png";
                    IconPng = "iVBORw0KGgoAAAANSUhEUgAAADIAAAAyCAYAAAAeP4ixAAAABHNCSVQICAgIfAhkiAAABNpJREFUaEPtmc1uE0kQgKsndgRZlhjxo7WRwJH2goQgkbgCjvayF0RCwpnwBAtPgHkCwhPgnLGJIy5cEA4c4IAUdg9wWQmzUsYrWOQAuxAlcXqrZzL29Ez/ztg5oMwxqa6qr6u6uqpNYJDfYqsI2/SJZ8IhkzCdbw7KHBmUYk/v/VYJnB2QbQS5mm8Myt4eiNHO7kXEaJs4ob3UMtqz7ya1/PLrVyqHlHa3/NZac0DpGswW6ka7vttCVXcKgIzCbH4hbJo/I+FUAHIdZvKVVH4+aF3k1l/JL6fSxzYZ6D1PR+Re4kFYKnToKyAw6hu0hPHXX0Zjc0DIuNBpivqBVGCILFmlWhiCwidcPx5eH69ai+/HobPVsIJZbOdge/03BCjb7Tgpg7PvLkwfWlOui0Fk8Lwdww3pfeLyawPDZLc3sZ8iOTuIQBrPo5PFPox3rKvLAMLLHanxKMxMIS4bNpKMIryn4jNZc6kn5KVTPBKBAvWF6O32Vh2V1LGK3eB8ZdWDwGJq/8MKKEzHqmXVnUc7U+BkpqRRU0ZE5WHqdJIp16SZwqdkLUp1dUValdKGiEIDozJpq8YepK/nQuauZdlPlFo19y2uK9rumKV8E2YKYzZr7CLiH/4VGwOJZZ3MhOpwR/XagfgVBC++3fjobZg5Xja1ZAdScxuomO+fTC3Zyy1jepVMl9mBDLJaRT1mPdns8YnBgAS3rKn2tHKibkKi0y4i3xFIEzfkpGyjTx/MbLU3KV391smqglHY52zksgRef+kMy+Xo73jYxaOAYJFdRKpuHasWzhvij17JQ/NrB8YevVcm1dtfj0Eu68Chh38rOGAJb3icBs0+AqpKFG0Xai5rHO/IVDMHiyNDMPdyDRb++iYUu3ZiP1TO5aDxYQMmn31UeXkTq9Z8V0DjJ4Gqu9YboiJ6Wes8W+jNGf5jArvZlU6++rQFE48/CGVWfjkK46MZmHrehqXWuhzEIWPcBKnxk4FgO04lYynBEhh5hKi6FQS/JvOgfeknTBsCpacfYfmfDU7s4pFhaFw4rE8/Cgtod45brPHT7owwzZqo3Dp1AMqnfhSmzpPzh6F0dFiZep7z0WgYHBN7EKZU0aqwaLCosK+Ih/4dHn72ncSz08QzpC0GFO7GhriBgXiPDV8bOCmfFdkIdr785gvcfvOvJxJEqu6uw/SLtsQ1LLnOCD4saB4jBKuTRcRLsehrS0+7CiQMx/mjmcl1QUkOooCxBkkJwVxJB8I0CCbGBCDxRwddCCL/Tw/iwbhNdp4D3XYgdq2IjK9PIKE3WbRkB2I/n4tg+gPCNIduXmOQaOdgmU5h8X6CdBtKYxAAqylQxdk/kNpqGWvHLWbMHMRuLu8vCPsNRfR7eagzNgcBvsMNPJXZUJDYRSRoGEWvgaHbPgCZ//M/uPnHZ8/8nTMH4cbPP0Dvb5JbvNuu0woOVtdNj405CNf19qdkCp2srbIfgnZaH3MYM5AohKofMnmlF726B1SxPs4MRg9iA+GXYeW84vkrmjfC4UkAowbhRlvDztR3gv8tJZpDzsi8tsONd9jiwrCjWw3STRNDCG5X2Ttxh3+ocIbwB1DJT2yiAxOGUaUjrtWnFmvXIdvU7mDUEfFjgf0FyGBgs6jbAD2Iaf2LyommyITTn4kL/wM1LacGAyZ/SAAAAABJRU5ErkJggg==";
                    if (SystemData.Instance.UserSettings.Language.Equals("da"))
                        HintText = Properties.Resources.Notification_HandeIcons_Tips_og_Tricks;
                    break;
            }
        }
    }
}
