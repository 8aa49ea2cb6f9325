/*
 * Turns the XML reply to a partner-info request into a GetPartnerInfoResponse holding one
 * PartnerInfo with its questions, hints, texts, support phones and settings. Parse loads the
 * document once, hands the questions block to ParseQuestions and each hint element to ParseHint,
 * sorts the questions, then fills the response. ParseQuestions is public and static so other
 * parsers can reuse it for question lists of the same shape. Any exception inside Parse is logged
 * and yields null rather than a partial response.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Xml.Linq;
using BackendLibrary.Backend.EngineFolder.Network.Responses;
using BackendLibrary.Backend.Logger;
using BackendLibrary.Backend.ModelFolder;
using BackendLibrary.Backend.ModelFolder.Questions;

namespace BackendLibrary.Backend.EngineFolder.Network.ResponseParsers
{
    //<response type="get-partner-info" protocol-version="9" current-server-timestamp="T">
    //<partner id="INT"/>
    //<text-about-app>HTML</text-about-app> <text-about-partner>HTML</text-about-partner>
    //<text-enter-personal-info>TEXT</text-enter-personal-info> <eula-text>HTML</eula-text>
    //<tech-support phone-to-call="PHONE" phone-to-show="PHONE"/>
    //<phone-prefix value="+7"/> <currency value="TEXT"/> <minimal-feedback-rating-without-comment value="INT"/>
    //<personal-info-questions><question .../>*</personal-info-questions>
    //<hints><hint type="main-screen-bonus-card"><header>TEXT</header><text image="NAME.png">TEXT</text>{0,3}</hint>*</hints>
    //</response>
    public class GetPartnerInfoResponseParser : ResponseParser
    {
        public static GetPartnerInfoResponse Parse(string inputXml)
        {
            try
            {
                XElement root = XDocument.Load(new StringReader(inputXml)).Root;
                // personal-info-questions must be present: a missing element makes ParseQuestions
                // dereference null, and the exception turns the whole result into null.
                var questions = ParseQuestions(root.Element("personal-info-questions"));
                // ParseQuestions keeps document order, so this sort is what orders the list; a
                // question without a priority attribute takes part with priority 0.
                questions.Sort(Question.PriorityComparator);
                // Text elements are optional and give null. The hints, tech-support, phone-prefix,
                // currency and rating elements must exist, though their string attributes may be
                // missing and give null. The rating's value attribute is required and must be an
                // integer, or the conversion throws.
                var partnerInfo = new PartnerInfo
                {
                    Questions = questions,
                    Hints = root.Element("hints").Elements("hint").Select(ParseHint).ToList(),
                    TextAboutApp = (string)root.Element("text-about-app"),
                    TextAboutPartner = (string)root.Element("text-about-partner"),
                    TextEnterPersonalInfo = (string)root.Element("text-enter-personal-info"),
                    EulaText = (string)root.Element("eula-text"),
                    TechSupportPhoneToCall = (string)root.Element("tech-support").Attribute("phone-to-call"),
                    TechSupportPhoneToShow = (string)root.Element("tech-support").Attribute("phone-to-show"),
                    PhonePrefix = (string)root.Element("phone-prefix").Attribute("value"),
                    Currency = (string)root.Element("currency").Attribute("value"),
                    MinimalFeedbackRatingWithoutComment = (int)root.Element("minimal-feedback-rating-without-comment").Attribute("value")
                };
                // partner and its id are required; protocol-version is kept as text and is null
                // when absent.
                return new GetPartnerInfoResponse
                {
                    ProtocolVersion = (string)root.Attribute("protocol-version"),
                    PartnerId = (int)root.Element("partner").Attribute("id"),
                    PartnerInfo = partnerInfo
                };
            }
            catch (Exception e)
            {
                LpLogger.LOG_E("Error during parsing GetPartnerInfoResponse: " + e);
                return null;
            }
        }

        //<question id="INT" type="edit-text|combobox|..." priority="INT">
        //<text>TEXT</text> <placeholder>TEXT</placeholder> <answer id="INT">TEXT</answer>*
        //</question>
        public static List<Question> ParseQuestions(XElement questionsElement)
        {
            // Id and type are required, priority falls back to 0, and text and placeholder to
            // null. An answer's text is the element's content, "" for an empty answer. A null
            // questionsElement throws, so callers must pass an existing element and do their own
            // sorting.
            return questionsElement.Elements("question").Select(question => new Question
            {
                Id = (int)question.Attribute("id"),
                Type = ParseEnum<QuestionType>(question.Attribute("type").Value),
                Priority = (int?)question.Attribute("priority") ?? 0,
                Text = (string)question.Element("text"),
                Placeholder = (string)question.Element("placeholder"),
                Answers = question.Elements("answer")
                    .Select(answer => new AnswerOption { Id = (int)answer.Attribute("id"), Text = answer.Value })
                    .ToList()
            }).ToList();
        }

        /// <summary>
        /// Up to three text lines; a line without a picture gets "none.png".
        /// </summary>
        private static Hint ParseHint(XElement hintElement)
        {
            // For example, <text>Hi</text><text image="a.png">Yo</text> gives two lines with
            // images none.png and a.png; Text3 is then null, and a fourth text would be ignored.
            var texts = hintElement.Elements("text")
                .Select(text => new HintText { Value = text.Value, ImageName = (string)text.Attribute("image") ?? "none.png" })
                .ToList();
            return new Hint
            {
                Type = ParseEnum<HintType>(hintElement.Attribute("type").Value),
                Header = (string)hintElement.Element("header"),
                Text1 = texts.ElementAtOrDefault(0),
                Text2 = texts.ElementAtOrDefault(1),
                Text3 = texts.ElementAtOrDefault(2)
            };
        }
    }
}
