/*
 * Decodes a multiple-response-set record into a dictionary of MultipleQuestion objects keyed by
 * variable name. The single item is split into newline-separated "name=definition" lines; empty
 * lines and lines without '=' are ignored. Each definition yields one question object, which is
 * stored under every variable name it lists, so several keys can share it. If parsing a definition
 * throws, the exception is swallowed and that line adds no further entries.
 */
using System;
using System.Text;
using System.Collections.Generic;

using Teldetix.Survey;

namespace Teldetix.FileFormats.SPSS.FileParser.Records
{
    public class MultipleQuestionsRecord : Dictionary<string, MultipleQuestion>
    {
        InfoRecord _record = null;

        public MultipleQuestionsRecord(InfoRecord record)
        {
            if (record.SubType != (int)RecordType.MultipleQuestionsRecord ||
                record.ItemCount != 1)
            {
                throw new UnexpectedFileFormatException();
            }
            _record = record;
            string s = record.Encoding.GetString(record.Items[0]);
            string[] kvps = s.Split('\n');
            foreach (string kvp in kvps)
            {
                if (!String.IsNullOrEmpty(kvp))
                {
                    // The limit of 2 keeps any later '=' inside the definition text.
                    string[] parts = kvp.Split(new[] { '=' }, 2);
                    if (parts.Length >= 2)
                    {
                        ParseItem(parts[0], parts[1]);
                    }
                }
            }
        }

        /// <summary>
        /// Walks space-separated tokens. The first two are skipped, the third is a label length
        /// followed by that many characters of question text, and every later token is a variable
        /// name.
        /// </summary>
        private void ParseItem(string name, string value)
        {
            try
            {
                MultipleQuestion question = new MultipleQuestion(name);
                int state = 0;
                int prevPos = -1;
                int sepPos = -1;
                // Example: "C 1 5 Hello v1 v2" skips "C" and "1", reads length 5 and label
                // "Hello", then jumps sepPos past the label and maps "v1" to the question.
                while ((sepPos = value.IndexOf(' ', ++prevPos)) != -1)
                {
                    state++;
                    switch (state)
                    {
                        case 1:
                            break;
                        case 2:
                            break;
                        case 3:
                            int labelLength;
                            if (int.TryParse(value.Substring(prevPos, sepPos - prevPos), out labelLength))
                            {
                                question.QuestionText = value.Substring(++sepPos, labelLength);
                                // Jumping past the label lets a label that contains spaces be
                                // taken whole, without splitting it into tokens.
                                sepPos += labelLength;
                            }
                            break;
                        default:
                            this[value.Substring(prevPos, sepPos - prevPos)] = question;
                            break;
                    }
                    prevPos = sepPos;
                }
                // The last token has no trailing space, so the loop never reaches it; in the
                // example this adds "v2".
                if (prevPos < (sepPos = value.Length))
                {
                    this[value.Substring(prevPos, sepPos - prevPos)] = question;
                }
            }
            catch
            {
            }
        }
    }
}
