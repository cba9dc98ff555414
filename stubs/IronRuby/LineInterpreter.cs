// Stand-in for IronRuby that runs only a tiny Ruby subset on the real DLR: runs one line of it.
// A line is `expr` or `name = expr`; expr is a string or integer literal, a variable, or a method
// call `recv.m`, `recv.m(a, b)` or `recv.m a, b` bound by reflection to a public instance method.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Reflection;
using System.Runtime.ExceptionServices;
using System.Text;
using Microsoft.Scripting;
using Microsoft.Scripting.Runtime;

namespace IronRuby
{
    /// <summary>
    /// One line of the Ruby subset, tokenized on construction.
    /// </summary>
    internal sealed class LineInterpreter
    {
        private enum TokenKind
        {
            Name,
            Literal,
            Symbol,
            End,
        }

        private struct Token
        {
            public TokenKind Kind;
            public string Text;
            public object Value;
            public int Column;
        }

        private LanguageContext context_;
        private Scope scope_;
        private SourceUnit source_;
        private string text_;
        private int line_;
        private int offset_;
        private List<Token> tokens_ = new List<Token>();
        private int position_;

        /// <summary>
        /// Tokenizes the line; throws SyntaxErrorException on bad tokens.
        /// </summary>
        public LineInterpreter(LanguageContext context, Scope scope, SourceUnit source, string text,
            int line, int offset)
        {
            context_ = context;
            scope_ = scope;
            source_ = source;
            text_ = text;
            line_ = line;
            offset_ = offset;
            Tokenize();
        }

        /// <summary>
        /// True when the line holds only blanks or a comment.
        /// </summary>
        public bool IsEmpty
        {
            get { return tokens_[0].Kind == TokenKind.End; }
        }

        /// <summary>
        /// Parses the whole line, then runs it and returns its value.
        /// </summary>
        public object Run()
        {
            Func<object> statement;
            if (tokens_[0].Kind == TokenKind.Name && IsSymbol(tokens_[1], "="))
            {
                var name = tokens_[0].Text;
                position_ = 2;
                var value = ParseExpression();
                statement = () =>
                {
                    var result = value();
                    context_.ScopeSetVariable(scope_, name, result);
                    return result;
                };
            }
            else
            {
                statement = ParseExpression();
            }
            if (tokens_[position_].Kind != TokenKind.End)
            {
                var extra = tokens_[position_];
                throw SyntaxError(extra.Column, "unexpected '" + extra.Text + "'");
            }
            return statement();
        }

        private Func<object> ParseExpression()
        {
            var token = tokens_[position_++];
            Func<object> expression;
            if (token.Kind == TokenKind.Literal)
            {
                expression = () => token.Value;
            }
            else if (token.Kind == TokenKind.Name)
            {
                expression = () => ReadVariable(token.Text);
            }
            else
            {
                throw SyntaxError(token.Column, "unexpected " + (token.Kind == TokenKind.End
                    ? "end of line" : "'" + token.Text + "'"));
            }

            while (IsSymbol(tokens_[position_], "."))
            {
                position_++;
                var method = tokens_[position_++];
                if (method.Kind != TokenKind.Name)
                {
                    throw SyntaxError(method.Column, "method name expected");
                }
                var arguments = ParseArguments();
                var receiver = expression;
                expression = () =>
                    Call(receiver(), method.Text, arguments.Select(a => a()).ToArray());
            }
            return expression;
        }

        private List<Func<object>> ParseArguments()
        {
            var arguments = new List<Func<object>>();
            var next = tokens_[position_];
            var parenthesized = IsSymbol(next, "(");
            if (parenthesized)
            {
                position_++;
                if (IsSymbol(tokens_[position_], ")"))
                {
                    position_++;
                    return arguments;
                }
            }
            else if (next.Kind != TokenKind.Name && next.Kind != TokenKind.Literal)
            {
                return arguments;
            }

            arguments.Add(ParseExpression());
            while (IsSymbol(tokens_[position_], ","))
            {
                position_++;
                arguments.Add(ParseExpression());
            }
            if (parenthesized)
            {
                if (!IsSymbol(tokens_[position_], ")"))
                {
                    throw SyntaxError(tokens_[position_].Column, "')' expected");
                }
                position_++;
            }
            return arguments;
        }

        private object ReadVariable(string name)
        {
            object value;
            if (!context_.ScopeTryGetVariable(scope_, name, out value))
            {
                throw new MissingMemberException(
                    "line " + line_ + ": undefined local variable or method '" + name + "'");
            }
            return value;
        }

        private object Call(object receiver, string name, object[] arguments)
        {
            // In this stub any call on nil throws MissingMemberException, unlike Ruby, where nil
            // is an object that answers methods such as to_s and nil?.
            if (receiver != null)
            {
                var flags = BindingFlags.Public | BindingFlags.Instance;
                // Methods are matched here only by their exact .NET name, while IronRuby also maps
                // Ruby-style snake_case names onto CamelCase .NET methods.
                foreach (var method in receiver.GetType().GetMethods(flags))
                {
                    var converted = method.Name == name && !method.IsGenericMethodDefinition
                        ? ConvertArguments(method.GetParameters(), arguments) : null;
                    if (converted == null)
                    {
                        continue;
                    }
                    try
                    {
                        return method.Invoke(receiver, converted);
                    }
                    catch (TargetInvocationException e)
                    {
                        ExceptionDispatchInfo.Capture(e.InnerException).Throw();
                        throw;
                    }
                }
            }
            var types = arguments.Select(a => a == null ? "nil" : a.GetType().Name);
            throw new MissingMemberException("line " + line_ + ": no method '" + name + "' of "
                + (receiver == null ? "nil" : receiver.GetType().FullName) + " takes ("
                + string.Join(", ", types) + ")");
        }

        private static object[] ConvertArguments(ParameterInfo[] parameters, object[] arguments)
        {
            var count = parameters.Length;
            var variadic = count > 0
                && parameters[count - 1].IsDefined(typeof(ParamArrayAttribute), false);
            var fixed_count = variadic ? count - 1 : count;
            if (variadic ? arguments.Length < fixed_count : arguments.Length != count)
            {
                return null;
            }

            var result = new object[count];
            for (var i = 0; i < fixed_count; i++)
            {
                if (!TryConvert(arguments[i], parameters[i].ParameterType, out result[i]))
                {
                    return null;
                }
            }
            if (variadic)
            {
                var element_type = parameters[count - 1].ParameterType.GetElementType();
                var rest = Array.CreateInstance(element_type, arguments.Length - fixed_count);
                for (var i = 0; i < rest.Length; i++)
                {
                    object value;
                    if (!TryConvert(arguments[fixed_count + i], element_type, out value))
                    {
                        return null;
                    }
                    rest.SetValue(value, i);
                }
                result[count - 1] = rest;
            }
            return result;
        }

        private static bool TryConvert(object value, Type type, out object result)
        {
            result = value;
            if (value == null || type.IsInstanceOfType(value))
            {
                return value != null || !type.IsValueType;
            }
            if (!(value is int || value is long) || !type.IsPrimitive)
            {
                return false;
            }
            try
            {
                result = Convert.ChangeType(value, type, CultureInfo.InvariantCulture);
                return true;
            }
            catch (Exception e) when (e is OverflowException || e is InvalidCastException)
            {
                return false;
            }
        }

        private void Tokenize()
        {
            var i = 0;
            while (i < text_.Length && text_[i] != '#')
            {
                var c = text_[i];
                var start = i;
                var token = new Token { Kind = TokenKind.Literal, Column = i + 1 };
                if (char.IsWhiteSpace(c))
                {
                    i++;
                    continue;
                }
                if (char.IsLetter(c) || c == '_')
                {
                    while (i < text_.Length && (char.IsLetterOrDigit(text_[i]) || text_[i] == '_'))
                    {
                        i++;
                    }
                    token.Kind = TokenKind.Name;
                }
                else if (char.IsDigit(c)
                    || (c == '-' && i + 1 < text_.Length && char.IsDigit(text_[i + 1])))
                {
                    i++;
                    while (i < text_.Length && char.IsDigit(text_[i]))
                    {
                        i++;
                    }
                    var digits = text_.Substring(start, i - start);
                    // A literal with a leading zero, such as 017, is rejected here, whereas Ruby
                    // reads it as octal.
                    var octal = digits.TrimStart('-').Length > 1 && digits.TrimStart('-')[0] == '0';
                    long number;
                    // A literal beyond the range of long fails to parse here and becomes a syntax
                    // error, while Ruby integers grow without a fixed bound.
                    if (octal || !long.TryParse(digits, NumberStyles.AllowLeadingSign,
                        CultureInfo.InvariantCulture, out number))
                    {
                        throw SyntaxError(token.Column, "unsupported integer literal");
                    }
                    var small = number >= int.MinValue && number <= int.MaxValue;
                    token.Value = small ? (object)(int)number : number;
                }
                else if (c == '"' || c == '\'')
                {
                    token.Value = ReadString(ref i);
                }
                else if (".,()=".IndexOf(c) >= 0)
                {
                    i++;
                    token.Kind = TokenKind.Symbol;
                }
                else
                {
                    throw SyntaxError(token.Column, "unexpected '" + c + "'");
                }
                token.Text = text_.Substring(start, i - start);
                tokens_.Add(token);
            }
            // Two end tokens, so looking one past the current token never runs off the list.
            tokens_.Add(new Token { Kind = TokenKind.End, Text = "", Column = i + 1 });
            tokens_.Add(tokens_[tokens_.Count - 1]);
        }

        private string ReadString(ref int i)
        {
            var quote = text_[i];
            var column = i + 1;
            var builder = new StringBuilder();
            for (i++; i < text_.Length && text_[i] != quote; i++)
            {
                var c = text_[i];
                var next = i + 1 < text_.Length ? text_[i + 1] : '\0';
                // Ruby interpolates #{...}, #@ and #$ inside double-quoted strings, but this stub
                // throws a syntax error for them.
                if (quote == '"' && c == '#' && "{@$".IndexOf(next) >= 0)
                {
                    throw SyntaxError(i + 1, "string interpolation is not supported");
                }
                if (c == '\\' && i + 1 < text_.Length)
                {
                    c = text_[++i];
                    var escape = quote == '"' ? "\\\"'#ntresabfv".IndexOf(c) : -1;
                    if (quote == '"' && escape < 0)
                    {
                        throw SyntaxError(i, "unsupported escape '\\" + c + "'");
                    }
                    if (escape >= 4)
                    {
                        c = "\n\t\r\u001b \a\b\f\v"[escape - 4];
                    }
                    else if (quote == '\'' && c != '\\' && c != '\'')
                    {
                        builder.Append('\\');
                    }
                }
                builder.Append(c);
            }
            if (i >= text_.Length)
            {
                throw SyntaxError(column, "unterminated string");
            }
            i++;
            return builder.ToString();
        }

        private static bool IsSymbol(Token token, string text)
        {
            return token.Kind == TokenKind.Symbol && token.Text == text;
        }

        private SyntaxErrorException SyntaxError(int column, string message)
        {
            var location = new SourceLocation(offset_ + column - 1, line_, column);
            return new SyntaxErrorException("line " + line_ + ": " + message, source_,
                new SourceSpan(location, location), 0, Severity.FatalError);
        }
    }
}
