/*
 * Translates a JSON filter, made of nested arrays in prefix or infix form, into a parameterized
 * SQL condition fragment. ConvertFilterToSql classifies each array by its shape. It sends [field,
 * op, value] leaves to ProcessSimpleFilter, groups joined by a single and/or to
 * ProcessComplexFilter, and chains of mixed operators to ProcessPairFilter, and those helpers call
 * back into ConvertFilterToSql with depth + 1. Every value is bound on the one SqlCommand passed
 * down the whole tree, whose parameter count also numbers each new parameter. TestFilterParsing
 * deserializes a JSON string and converts only a three-item array whose first item is itself an
 * array. Unrecognized shapes, limits and errors give an empty string from the converter and null
 * from TestFilterParsing.
 */
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using System;
using System.Collections;
using System.Collections.Generic;
using System.Data.SqlClient;
using System.Linq;

namespace QuaviZo.sources
{
    public partial class TVToolsLocalDatabase
    {
        /// <summary>
        /// Test de la fonction ConvertFilterToSql pour les filtres en notation polonaise
        /// </summary>
        public string TestFilterParsing(string filterJson)
        {
            // Returns null for every input except a three-item array whose first item is an array,
            // and also when anything throws; the details only go to AjouteDebugSQL.
            try
            {
                    AjouteDebugSQL("TEST FILTRAGE - Paramètre command3 reçu: " + filterJson);

                    // Désérialiser le paramètre en objet
                    var filterObj = JsonConvert.DeserializeObject<dynamic>(filterJson);
                    // DeserializeObject<dynamic> yields Newtonsoft JToken objects, so a JSON array
                    // arrives as a JArray, which implements the non-generic IList tested below; a
                    // JSON literal null gives a C# null and the type name "null".
                    string typeName = filterObj?.GetType()?.FullName ?? "null";
                    AjouteDebugSQL("TEST FILTRAGE - Type d'objet désérialisé: " + typeName);
                    AjouteDebugSQL($"TEST FILTRAGE - Est un JArray: {filterObj is JArray}");

                    // Si c'est un tableau en notation polonaise
                    if (filterObj is IList)
                    {
                        var filters = filterObj as IList;
                        AjouteDebugSQL($"TEST FILTRAGE - Nombre d'éléments: {filters.Count}");

                        // Only exactly three items lead anywhere:
                        // [["Nom","=","x"],"and",["Age",">",3]] reaches ConvertFilterToSql, while
                        // ["Nom","=","x"] is only logged in the else branch and then falls through
                        // to return null.
                        if (filters.Count == 3)
                        {
                            // Vérifier si c'est le format spécial [[filtre1], "and", filtre2]
                            if (filters[0] is IList)
                            {
                                AjouteDebugSQL("TEST FILTRAGE - Structure détectée: [[filtre1], opérateur, filtre2]");
                                AjouteDebugSQL("TEST FILTRAGE - Il s'agit d'un filtre complexe imbriqué");

                                // Convertir le filtre en SQL
                                SqlCommand tempCommand = new SqlCommand();
                                // The command is not opened or executed here; it only receives the
                                // parameters ConvertFilterToSql adds, and only the SQL text leaves
                                // this method while the values stay on this local command.
                                tempCommand.Connection = new SqlConnection(myConnectionStringRead);

                                // filterObj is dynamic, so the call is bound at run time; the
                                // converter returns an empty string rather than null on failure,
                                // so sqlFilter can be empty.
                                string sqlFilter = ConvertFilterToSql(filterObj, tempCommand);
                                AjouteDebugSQL("TEST FILTRAGE - Filtre SQL généré: " + (sqlFilter ?? "null"));

                                return sqlFilter;
                            }
                            else
                            {
                                // C'est une structure de filtre simple [champ, opérateur, valeur]
                                string champ = filters[0]?.ToString();
                                string op = filters[1]?.ToString();
                                object valeur = filters[2];
                                AjouteDebugSQL($"TEST FILTRAGE - Filtre simple détecté: champ={champ}, op={op}, valeur={valeur}");
                            }
                        }
                        else if (filters.Count > 3)
                        {
                            // Longer arrays are only logged and end in the null return below.
                            AjouteDebugSQL("TEST FILTRAGE - Structure avec plus de 3 éléments");
                        }
                    }

                    // Si on arrive ici, c'est que le format n'est pas géré
                    return null;
            }
            catch (Exception ex)
            {
                // Reached for example when filterJson is not valid JSON and DeserializeObject
                // throws.
                AjouteDebugSQL("TEST FILTRAGE - Exception: " + ex.Message);
                AjouteDebugSQL("TEST FILTRAGE - StackTrace: " + ex.StackTrace);
                return null;
            }
        }


        /// <summary>
        /// Fonction récursive pour convertir un filtre en notation polonaise en SQL
        /// </summary>
        /// <param name="filterObj">L'objet de filtre désérialisé</param>
        /// <param name="command">La commande SQL à laquelle ajouter les paramètres</param>
        /// <param name="depth">Profondeur actuelle de récursion</param>
        /// <returns>Le filtre SQL généré</returns>
        private string ConvertFilterToSql(dynamic filterObj, SqlCommand command, int depth = 0)
        {
            // The shape tests below run in a fixed order and the first match wins, so an array
            // that fits several shapes is treated by the earliest case; any exception ends in the
            // outer catch with an empty result.
            try
            {
                // Protection contre la récursion infinie
                if (depth > 10) // Limitez à une valeur raisonnable
                {
                    // depth is 0 at the root and each sub-filter passes depth + 1, so a filter
                    // nested 11 levels below the root reaches depth 11 and becomes an empty
                    // string, which the enclosing group then drops like any empty sub-filter.
                    AjouteDebugSQL("MAX_DEPTH dépassée dans ConvertFilterToSql");
                    return ""; // Éviter de retourner null
                }

                // Protection contre le null
                if (filterObj == null)
                {
                    // Returning an empty string instead of null lets callers test with
                    // string.IsNullOrEmpty and lets ProcessComplexFilter skip the entry.
                    AjouteDebugSQL("filterObj est null dans ConvertFilterToSql");
                    return ""; // Éviter de retourner null
                }

                string rawFilter = null;
                try
                {
                    // Serialization is only for the debug text; if it fails, conversion still goes
                    // on with rawFilter left null.
                    rawFilter = JsonConvert.SerializeObject(filterObj);
                    AjouteDebugSQL($"ConvertFilterToSql [Profondeur {depth}] - Contenu: {rawFilter}");
                }
                catch (Exception ex)
                {
                    AjouteDebugSQL("ConvertFilterToSql - Erreur de sérialisation: " + ex.Message);
                }

                // Type de l'objet de filtre
                string typeName = filterObj.GetType().FullName;
                AjouteDebugSQL("ConvertFilterToSql - Type de filterObj: " + typeName);

                // Variables pour l'analyse
                bool isIList = filterObj is IList;
                int count = 0;
                IList filters = null;

                // Vérifier si nous avons un tableau (pour la notation polonaise)
                if (isIList)
                {
                    filters = filterObj as IList;
                    count = filters.Count; // Safe car on a déjà vérifié
                    AjouteDebugSQL($"ConvertFilterToSql [Profondeur {depth}] - Filtre de type IList avec {count} éléments");
                }
                else
                {
                    // Ce n'est pas un tableau, ne peut pas être un filtre
                    AjouteDebugSQL($"ConvertFilterToSql [Profondeur {depth}] - Filtre n'est pas de type IList");
                    // A bare string or number is not a filter by itself; scalars are only used as
                    // the third item of a [field, op, value] leaf in case 1.
                    return "";
                }

                // Vérifions la structure pour déterminer le format
                bool isFirstElementArray = false;
                if (count > 0)
                {
                    try
                    {
                        // Both flags are computed inside try blocks so an unexpected element type
                        // leaves the flag false instead of aborting the whole conversion.
                        isFirstElementArray = filters[0] is IList;
                        string firstElementType = filters[0]?.GetType()?.FullName ?? "null";
                        AjouteDebugSQL($"ConvertFilterToSql - Premier élément est de type: {firstElementType}, Est tableau: {isFirstElementArray}");
                    }
                    catch (Exception ex)
                    {
                        AjouteDebugSQL("ConvertFilterToSql - Erreur lors de la vérification du premier élément: " + ex.Message);
                    }
                }

                bool isSecondElementOperator = false;
                if (count > 1)
                {
                    try
                    {
                        // IsStringValue is tested first so ToString is only compared for string
                        // items; a number or array in second position is never an operator.
                        isSecondElementOperator = IsStringValue(filters[1]) && IsConditionOperator(filters[1].ToString());
                        AjouteDebugSQL($"ConvertFilterToSql - Second élément est un opérateur: {isSecondElementOperator}");
                        if (isSecondElementOperator)
                        {
                            AjouteDebugSQL($"ConvertFilterToSql - Opérateur: {filters[1]}");
                        }
                    }
                    catch (Exception ex)
                    {
                        AjouteDebugSQL("ConvertFilterToSql - Erreur lors de la vérification du second élément: " + ex.Message);
                    }
                }

                // CAS 1: Filtre simple à 3 éléments (v1, o, v3)
                if (count == 3 && IsStringValue(filters[0]) && IsStringValue(filters[1]) &&
                    !IsConditionOperator(filters[0].ToString()) && !IsConditionOperator(filters[1].ToString()))
                {
                    // Case 1 needs three items whose first two are strings and neither is and/or;
                    // ["Statut","=","Ouvert"] goes to ProcessSimpleFilter. The third item may be
                    // any JSON value, including null. A field literally named and/or, or an and/or
                    // in second position, never reaches this case.
                    AjouteDebugSQL("ConvertFilterToSql - Cas 1: Filtre simple détecté");

                    // Filtre simple de format standard
                    string field = filters[0].ToString();
                    string op = filters[1].ToString();
                    var value = filters[2];
                    AjouteDebugSQL($"ConvertFilterToSql [Profondeur {depth}] - Filtre simple: {field} {op} {value}");
                    return ProcessSimpleFilter(field, op, value, command);
                }
                // CAS 2: Format standard ["and", [...], [...]]
                else if (count >= 2 && IsStringValue(filters[0]) && IsConditionOperator(filters[0].ToString()))
                {
                    // Case 2 is prefix form with one or more sub-filters after the operator. For
                    // example, ["or",["A","=",1],["B","=",2]] gives "([A]=@filtre0) OR
                    // ([B]=@filtre1)" on an empty command. Index 0 stays the operator because
                    // ProcessComplexFilter reads from index 1.
                    AjouteDebugSQL("ConvertFilterToSql - Cas 2: Filtre complexe standard détecté");

                    // Format standard: [condition, filtre1, filtre2, ...]
                    string condition = filters[0].ToString().ToLowerInvariant();
                    AjouteDebugSQL($"ConvertFilterToSql [Profondeur {depth}] - Filtre complexe standard: {condition}");
                    return ProcessComplexFilter(filters, condition, command, depth);
                }
                // CAS 3: Format alternatif à 3 éléments [filtre1, "operator", filtre2]
                else if (count == 3 && IsStringValue(filters[1]) && IsConditionOperator(filters[1].ToString()))
                {
                    // Case 3 is infix form [f1,"and",f2]; any three-item array with and/or in
                    // second position is handled here, whether its first item is a leaf or an
                    // array.
                    AjouteDebugSQL("ConvertFilterToSql - Cas 3: Filtre complexe alternatif détecté");

                    // Format alternatif: [filtre1, "operator", filtre2]
                    string condition = filters[1].ToString().ToLowerInvariant();
                    AjouteDebugSQL($"ConvertFilterToSql [Profondeur {depth}] - Filtre complexe alternatif: {condition}");

                    // Conversion en format standard
                    List<object> standardFilter = new List<object> { condition, filters[0], filters[2] };
                    AjouteDebugSQL("ConvertFilterToSql - Format standard créé: " + JsonConvert.SerializeObject(standardFilter));

                    return ProcessComplexFilter(standardFilter, condition, command, depth);
                }
                // CAS 4: Filtre imbriqué [[filtres...], "operator", filtre]
                else if (count == 3 && isFirstElementArray && isSecondElementOperator)
                {
                    AjouteDebugSQL("ConvertFilterToSql - Cas 4: Filtre imbriqué détecté");

                    string condition = filters[1].ToString().ToLowerInvariant();
                    AjouteDebugSQL($"ConvertFilterToSql [Profondeur {depth}] - Filtre imbriqué avec premier élément = tableau: {condition}");

                    // Conversion en format standard: [operator, subfilters_array, last_filter]
                    List<object> standardFilter = new List<object> { condition, filters[0], filters[2] };
                    AjouteDebugSQL("ConvertFilterToSql - Format standard créé: " + JsonConvert.SerializeObject(standardFilter));

                    try
                    {
                        string result = ProcessComplexFilter(standardFilter, condition, command, depth);
                        AjouteDebugSQL("ConvertFilterToSql - Résultat du filtre imbriqué: " + result);
                        return result;
                    }
                    catch (Exception ex)
                    {
                        AjouteDebugSQL("ConvertFilterToSql - Exception dans ProcessComplexFilter: " + ex.Message);
                        return ""; // Éviter de retourner null
                    }
                }
                // CAS 5: Filtre alternatif à opérateurs multiples (v1, o, v3, o, v5, ...)
                else if (isIList && count >= 3 && count % 2 == 1)
                {
                    // Vérifier que les éléments aux positions impaires sont des opérateurs
                    bool allOperatorsAtOddPositions = true;
                    // Case 5 handles odd-length infix chains such as [A,"and",B,"or",C]: every odd
                    // index must hold an and/or string, and the first item that does not stops the
                    // check.
                    for (int i = 1; i < count; i += 2)
                    {
                        if (!IsStringValue(filters[i]) || !IsConditionOperator(filters[i].ToString()))
                        {
                            allOperatorsAtOddPositions = false;
                            break;
                        }
                    }

                    if (allOperatorsAtOddPositions)
                    {
                        AjouteDebugSQL("ConvertFilterToSql - Cas 5: Filtre à opérateurs multiples détecté");

                        // Analyse des opérateurs
                        string firstOperator = filters[1].ToString().ToLowerInvariant();

                        // Pour optimiser, on va créer un format standard avec un seul opérateur si tous
                        // les opérateurs sont identiques, sinon traiter chaque paire
                        List<object> normalizedFilters = new List<object>();

                        // Ajouter d'abord l'opérateur
                        normalizedFilters.Add(firstOperator);

                        // Ajouter les valeurs aux positions paires (0, 2, 4, ...)
                        for (int i = 0; i < count; i += 2)
                        {
                            // normalizedFilters becomes [firstOperator, item0, item2, item4, ...];
                            // [A,"and",B,"and",C] gives ["and",A,B,C]. It is built before the
                            // operators are compared and used only if they all match.
                            normalizedFilters.Add(filters[i]);
                        }

                        // Vérifier si tous les opérateurs sont identiques
                        bool allSameOperator = true;
                        // Starts at index 3 because index 1 is firstOperator; the comparison is on
                        // lower-cased text, so "AND" and "and" count as equal.
                        for (int i = 3; i < count; i += 2)
                        {
                            string currentOperator = filters[i].ToString().ToLowerInvariant();
                            if (currentOperator != firstOperator)
                            {
                                allSameOperator = false;
                                break;
                            }
                        }

                        // Si tous les opérateurs sont identiques, utiliser le format standard
                        if (allSameOperator)
                        {
                            AjouteDebugSQL($"ConvertFilterToSql - Tous les opérateurs sont '{firstOperator}'");
                            AjouteDebugSQL($"ConvertFilterToSql - Format standard créé avec {normalizedFilters.Count - 1} filtres");

                            // Equal operators collapse into one group, so the example above yields
                            // "(A) AND (B) AND (C)" with each letter replaced by its SQL; the 50
                            // sub-filter cap of ProcessComplexFilter applies.
                            return ProcessComplexFilter(normalizedFilters, firstOperator, command, depth);
                        }
                        // Sinon, traiter paire par paire
                        else
                        {
                            // Approche simplifiée qui traite chaque paire avec son opérateur, de gauche à droite
                            AjouteDebugSQL("ConvertFilterToSql - Opérateurs différents, traitement par paires");

                            // Commencer avec le premier filtre
                            object result = filters[0];

                            // Traiter chaque paire (opérateur + filtre)
                            for (int i = 1; i < count; i += 2)
                            {
                                // Mixed operators fold strictly left to right with no precedence
                                // between and and or: [A,"and",B,"or",C] gives "((A) AND (B)) OR
                                // (C)". After the first step, result holds the SQL string built so
                                // far.
                                if (i + 1 < count)
                                {
                                    string op = filters[i].ToString().ToLowerInvariant();
                                    var nextFilter = filters[i + 1];

                                    // Traiter la paire comme un filtre simple
                                    List<object> pair = new List<object> { op, result, nextFilter };
                                    // The pair uses the [operator, left, right] layout;
                                    // ProcessPairFilter treats a CLR string on the left as
                                    // finished SQL, which is how the running result is carried
                                    // forward.
                                    result = ProcessPairFilter(pair, op, command, depth);
                                }
                            }

                            // With at least three items the loop runs at least once, so result is
                            // the string returned by the last ProcessPairFilter call.
                            return result.ToString();
                        }
                    }
                    else
                    {
                        // Reached by odd-length arrays that matched no earlier case and have a
                        // non-operator at an odd index, such as three nested arrays side by side.
                        AjouteDebugSQL($"ConvertFilterToSql [Profondeur {depth}] - Aucun format de filtre reconnu");
                        return ""; // Éviter de retourner null
                    }
                }
                else
                {
                    // Reached by shapes such as a two-item ["Nom","="] or any even-length array
                    // not starting with and/or.
                    AjouteDebugSQL($"ConvertFilterToSql [Profondeur {depth}] - Aucun format de filtre reconnu");
                    return ""; // Éviter de retourner null
                }
            }
            catch (Exception ex)
            {
                // Any unexpected error turns the whole subtree into an empty string, so an
                // enclosing group continues without it.
                AjouteDebugSQL("Exception dans ConvertFilterToSql: " + ex.Message);
                AjouteDebugSQL("StackTrace: " + ex.StackTrace);
                return ""; // Éviter de retourner null à nouveau
            }
      }

            /// <summary>
            /// Accepts a CLR string, as found in lists built by the converter, and a JValue of type
            /// String, as read from JSON; a JSON null arrives as a JValue of type Null rather than
            /// a C# null and is also false, as are numbers, booleans and arrays.
            /// </summary>
            private bool IsStringValue(object value)
            {
                if (value == null)
                {
                    AjouteDebugSQL("IsStringValue - la valeur est null");
                    return false;
                }

                // Si c'est directement une string
                if (value is string)
                {
                    AjouteDebugSQL($"IsStringValue - la valeur est une chaîne: {value}");
                    return true;
                }

                // Si c'est un JValue (de Newtonsoft.Json) représentant une chaîne
                if (value is JValue)
                {
                    var jValue = value as JValue;
                    bool isString = jValue.Type == JTokenType.String;
                    AjouteDebugSQL($"IsStringValue - la valeur est un JValue de type {jValue.Type}, est chaîne: {isString}");
                    return isString;
                }

                AjouteDebugSQL($"IsStringValue - la valeur est de type {value.GetType().FullName}, pas une chaîne");
                return false;
            }

            /// <summary>
            /// Only "and" and "or" count, in any letter case; surrounding spaces are not trimmed,
            /// so " and" is not an operator and whitespace-only input is rejected.
            /// </summary>
            private bool IsConditionOperator(string value)
            {
                if (string.IsNullOrWhiteSpace(value))
                {
                    AjouteDebugSQL("IsConditionOperator - la valeur est null ou vide");
                    return false;
                }

                string lower = value.ToLowerInvariant();
                bool isOperator = lower == "and" || lower == "or";
                AjouteDebugSQL($"IsConditionOperator - la valeur est '{value}', est opérateur: {isOperator}");
                return isOperator;
            }
            /// <summary>
            /// Any condition other than "and", compared ignoring case, produces OR.
            /// </summary>
            private string ProcessComplexFilter(IList filters, string condition, SqlCommand command, int depth)
            {
                AjouteDebugSQL($"ProcessComplexFilter - Début avec condition={condition}, depth={depth}");

                string logicOp = string.Equals(condition, "and", StringComparison.OrdinalIgnoreCase) ? " AND " : " OR ";
                List<string> parts = new List<string>();

                // Limiter le nombre de sous-filtres traités
                int maxSubFilters = Math.Min(filters.Count - 1, 50);
                AjouteDebugSQL($"ProcessComplexFilter [Profondeur {depth}] - Traitement de {maxSubFilters} sous-filtres");

                // maxSubFilters is min(Count - 1, 50) because index 0 is the operator: ["and",
                // f1..f60] has Count 61 and only f1 to f50 are converted, and a list holding only
                // the operator gives 0, so the loop is skipped.
                for (int i = 1; i <= maxSubFilters; i++)
                {
                    try
                    {
                        AjouteDebugSQL($"ProcessComplexFilter - Traitement du sous-filtre {i}");
                        var subFilter = filters[i];
                        // Each sub-filter recurses at depth + 1 on the same command, so parameter
                        // numbers keep increasing across the tree; non-empty results are wrapped
                        // in parentheses so a nested OR keeps its grouping inside an AND.
                        string subSql = ConvertFilterToSql(subFilter, command, depth + 1);
                        if (!string.IsNullOrEmpty(subSql))
                        {
                            parts.Add("(" + subSql + ")");
                            AjouteDebugSQL($"ProcessComplexFilter [Profondeur {depth}] - Sous-filtre {i} ajouté: {subSql}");
                        }
                        else
                        {
                            AjouteDebugSQL($"ProcessComplexFilter - Sous-filtre {i} vide, ignoré");
                        }
                    }
                    catch (Exception ex)
                    {
                        // An exception loses only this sub-filter; the loop moves on to the next
                        // one.
                        AjouteDebugSQL($"ProcessComplexFilter - Exception lors du traitement du sous-filtre {i}: {ex.Message}");
                        // Continuer avec le prochain filtre plutôt que d'échouer complètement
                    }

                    // Sécurité supplémentaire: limiter le nombre total de paramètres
                    if (command.Parameters.Count > 2000)
                    {
                        // Checked after each sub-filter: once the shared command holds more than
                        // 2000 parameters this whole group returns empty, and a parent group drops
                        // it like any other empty result.
                        AjouteDebugSQL("ProcessComplexFilter - Trop de paramètres dans la requête");
                        return "";
                    }
                }

                // If every sub-filter was empty or failed, the group is empty too instead of
                // producing "()".
                if (parts.Count == 0)
                {
                    AjouteDebugSQL($"ProcessComplexFilter [Profondeur {depth}] - Aucun sous-filtre valide");
                    return ""; // Éviter de retourner null
                }

                // For example, parts "([A]=@filtre0)" and "([B]=@filtre1)" with "and" give
                // "([A]=@filtre0) AND ([B]=@filtre1)".
                string filterSql = string.Join(logicOp, parts);
                AjouteDebugSQL($"ProcessComplexFilter [Profondeur {depth}] - Filtre complexe final: {filterSql}");
                return filterSql;
            }

            /// <summary>
            /// Builds one comparison on a bracketed column name, with the value bound as a
            /// parameter rather than written into the SQL text.
            /// </summary>
            private string ProcessSimpleFilter(string field, string op, object value, SqlCommand command)
            {
                AjouteDebugSQL($"ProcessSimpleFilter - Début avec champ={field}, op={op}, valeur={value}");

                // Validation du nom de colonne pour éviter l'injection SQL
                if (string.IsNullOrEmpty(field) || !IsValidColumnName(field))
                {
                    // A field rejected by IsValidColumnName yields an empty string, so the leaf
                    // disappears from its group.
                    AjouteDebugSQL($"ProcessSimpleFilter - Colonne refusée: {field}");
                    return "";
                }

                object val = value;
                if (val is JValue)
                {
                    // The JValue is unwrapped to its underlying CLR value so the parameter
                    // receives a typed value; a JSON null becomes null here.
                    val = (val as JValue).Value;
                }

                string column = "[" + field + "]";
                // op is lower-cased and null is treated as "", so "Contains" and "CONTAINS" match
                // the same case and a null op falls to the default branch.
                string lowerOp = (op ?? "").ToLowerInvariant();

                // A comparison with NULL is never true in SQL, so equality becomes IS NULL and
                // inequality IS NOT NULL, with no parameter added: ["DateFin","=",null] gives
                // "[DateFin] IS NULL". Any other operator with a null value drops the leaf.
                if (val == null)
                {
                    if (lowerOp == "=" || lowerOp == "equal")
                        return column + " IS NULL";
                    if (lowerOp == "<>" || lowerOp == "notequal")
                        return column + " IS NOT NULL";
                    AjouteDebugSQL($"ProcessSimpleFilter - Valeur nulle pour l'opérateur {op}");
                    return "";
                }

                // The name is taken from the current parameter count, so with two parameters
                // already on the command this one is @filtre2; names stay distinct as long as each
                // earlier parameter was added in this order.
                string paramName = "@filtre" + command.Parameters.Count.ToString();
                string sql;
                switch (lowerOp)
                {
                    case "=":
                    case "equal":
                        sql = column + "=" + paramName;
                        break;
                    case "<>":
                    case "notequal":
                        sql = column + "<>" + paramName;
                        break;
                    case ">":
                    case "greaterthan":
                        sql = column + ">" + paramName;
                        break;
                    case ">=":
                    case "greaterthanorequal":
                        sql = column + ">=" + paramName;
                        break;
                    case "<":
                    case "lessthan":
                        sql = column + "<" + paramName;
                        break;
                    case "<=":
                    case "lessthanorequal":
                        sql = column + "<=" + paramName;
                        break;
                    // LIKE patterns: contains and notcontains wrap the value as %v%, startswith
                    // appends %, endswith prepends %; contains with "abc" binds "%abc%". The value
                    // goes through ToString, so a number is matched as its text.
                    case "contains":
                        sql = column + " LIKE " + paramName;
                        val = "%" + val.ToString() + "%";
                        break;
                    case "notcontains":
                        sql = column + " NOT LIKE " + paramName;
                        val = "%" + val.ToString() + "%";
                        break;
                    case "startswith":
                        sql = column + " LIKE " + paramName;
                        val = val.ToString() + "%";
                        break;
                    case "endswith":
                        sql = column + " LIKE " + paramName;
                        val = "%" + val.ToString();
                        break;
                    // An unknown operator adds no parameter and returns an empty string, so the
                    // leaf is dropped from its group.
                    default:
                        AjouteDebugSQL($"ProcessSimpleFilter - Opérateur non géré: {op}");
                        return "";
                }

                // The parameter is added only after the SQL text is chosen, so its name matches
                // the count it was computed from.
                command.Parameters.AddWithValue(paramName, val);
                AjouteDebugSQL($"ProcessSimpleFilter - Filtre simple final: {sql}");
                return sql;
            }

            /// <summary>
            /// Combines two operands of a case 5 chain; pair[0] is not read, and the operator
            /// arrives as condition, with anything other than "and" producing OR.
            /// </summary>
            private string ProcessPairFilter(IList pair, string condition, SqlCommand command, int depth)
            {
                AjouteDebugSQL($"ProcessPairFilter - Début avec condition={condition}, depth={depth}");

                string logicOp = string.Equals(condition, "and", StringComparison.OrdinalIgnoreCase) ? " AND " : " OR ";

                // Le premier élément est soit un filtre, soit le SQL déjà produit par la paire précédente
                string left = pair[1] is string ? (string)pair[1] : ConvertFilterToSql(pair[1], command, depth + 1);
                // The left operand counts as finished SQL only when it is a CLR string, which is
                // the running result of the fold; a JSON leaf is a JToken and gets converted. The
                // right operand is always converted at depth + 1.
                string right = ConvertFilterToSql(pair[2], command, depth + 1);

                // If one side is empty the other is returned without extra parentheses, so a
                // dropped leaf leaves no empty "()" in the chain; both empty gives "".
                if (string.IsNullOrEmpty(left))
                    return right ?? "";
                if (string.IsNullOrEmpty(right))
                    return left;

                // For example, left "[A]=@filtre0", right "[B]=@filtre1" and "or" give
                // "([A]=@filtre0) OR ([B]=@filtre1)".
                string filterSql = "(" + left + ")" + logicOp + "(" + right + ")";
                AjouteDebugSQL($"ProcessPairFilter [Profondeur {depth}] - Filtre de paire final: {filterSql}");
                return filterSql;
            }
        }
    }
